/*
 * Wraps a single status value in a Code property for response bodies.
 */
namespace NetHelper
{
    public class ResponseCode<T>
    {
        public ResponseCode(T code)
        {
            Code = code;
        }

        public T Code { get; set; }
    }
}
