/*
 * Caches values in Redis as JSON strings with an expiry, behind a small interface that the app
 * registers as a singleton.
 */
using System.Text.Json;
using StackExchange.Redis;

namespace Utils
{
    public interface IRedisClient
    {
        Task<T> GetAsync<T>(string key);
        Task SetAsync(string key, object value, int seconds);
    }

    public class RedisClient : IRedisClient
    {
        private readonly IDatabase _database;

        public RedisClient(IConnectionMultiplexer connection)
        {
            _database = connection.GetDatabase();
        }

        public async Task<T> GetAsync<T>(string key)
        {
            var value = await _database.StringGetAsync(key);
            // A missing or expired key yields default(T), for example null for a list, which
            // callers can read as a cache miss.
            return value.IsNull ? default : JsonSerializer.Deserialize<T>(value.ToString());
        }

        public Task SetAsync(string key, object value, int seconds) =>
            _database.StringSetAsync(key, JsonSerializer.Serialize(value), TimeSpan.FromSeconds(seconds));
    }
}
