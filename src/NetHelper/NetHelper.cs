namespace NetHelper
{
    public class b<T>
    {
        public b(T code)
        {
            Code = code;
        }

        public T Code { get; set; }
    }
}
