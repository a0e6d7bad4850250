/*
 * End-to-end tests that host the app in memory with WebApplicationFactory. Each test gets a fresh
 * SQLite file and a cleared set of Redis cache keys. Tests seed rows through the app's own
 * BlogContext and then check the status or JSON that the HTTP endpoints return.
 */
using System.Net.Http.Json;
using Dto;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Models;
using StackExchange.Redis;
using Xunit;

namespace SingleBlog.Tests
{
    public class EndpointTests
    {
        private readonly HttpClient _client;
        private readonly BlogContext _db;

        public EndpointTests()
        {
            var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
                b.UseSetting("ConnectionStrings:Blog", $"Data Source={Path.GetTempPath()}{Guid.NewGuid()}.db"));
            _client = factory.CreateClient();
            // Uses its own scope on the app's service provider, so rows saved here are visible to
            // later requests.
            _db = factory.Services.CreateScope().ServiceProvider.GetRequiredService<BlogContext>();
            // Redis is shared rather than per test, so these cache keys are deleted first.
            // Otherwise a list cached by another test would be returned instead of the freshly
            // seeded rows.
            factory.Services.GetRequiredService<IConnectionMultiplexer>().GetDatabase().KeyDelete(new RedisKey[] { "AllSiteTag", "AllTimeLine", "AllTagList" });
        }

        private void Seed(params object[] rows)
        {
            _db.AddRange(rows);
            _db.SaveChanges();
        }

        /// <summary>
        /// On a fresh database, ids follow insert order: tags get 1, 2 and 3, and articles get 1
        /// and 2. Tag C has no link, so its articles list is empty.
        /// </summary>
        private void SeedTags() => Seed(new Tag { TagName = "A" }, new Tag { TagName = "B" }, new Tag { TagName = "C" },
            new ArticleTag { TagId = 1, Article = new Article { ArticleTitle = "x" } }, new ArticleTag { TagId = 2, Article = new Article { ArticleTitle = "y" } });

        private async Task<IEnumerable<string>> SiteTagTitlesAsync() =>
            (await _client.GetFromJsonAsync<List<SiteTagDto>>("/About/GetAllSiteTag")).Select(s => s.SitetagTitle);

        [Fact]
        public async Task GetAllSiteTagListsApprovedMessagesFromTheCache()
        {
            // The second row keeps the default IsShow of 0, so only "shown" is listed.
            Seed(new SiteTag { SitetagTitle = "shown", IsShow = 1 }, new SiteTag { SitetagTitle = "hidden" });
            Assert.Equal(new[] { "shown" }, await SiteTagTitlesAsync());
            // This row is added after the first call. The unchanged result shows the list comes
            // from cache, not from the database.
            Seed(new SiteTag { SitetagTitle = "new", IsShow = 1 });
            Assert.Equal(new[] { "shown" }, await SiteTagTitlesAsync());
        }

        [Fact]
        public async Task GetAllTimeLineComesOldestFirst()
        {
            // "early" keeps the default DateTime, so it sorts before "late".
            Seed(new TimeLine { TimeLineTitle = "late", TimeLineTime = DateTime.Now }, new TimeLine { TimeLineTitle = "early" });
            var timeLines = await _client.GetFromJsonAsync<List<TimeLineDto>>("/About/GetAllTimeLine");
            Assert.Equal(new[] { "early", "late" }, timeLines.Select(t => t.TimeLineTitle));
        }

        [Fact]
        public async Task AddSiteTagStoresAHiddenEncodedMessage()
        {
            var response = await _client.PostAsJsonAsync("/About/AddSiteTag", new { sitetagTitle = "<b>hi</b>", isShow = 1, sitetagLikes = 5 });
            Assert.Equal("{\"code\":200}", await response.Content.ReadAsStringAsync());
            var siteTag = _db.SiteTag.Single();
            // The posted isShow and likes are not kept: the stored row is hidden, has zero likes,
            // and holds the title HTML-encoded.
            Assert.Equal((0, 0, "&lt;b&gt;hi&lt;/b&gt;"), (siteTag.IsShow, siteTag.SitetagLikes, siteTag.SitetagTitle));
        }

        [Fact]
        public async Task GetTagListGivesEachTagItsOwnArticles()
        {
            SeedTags();
            Assert.Equal("[{\"tagId\":1,\"tagName\":\"A\",\"articles\":[{\"articleId\":1,\"articleTitle\":\"x\",\"tagId\":1}]},"
                + "{\"tagId\":2,\"tagName\":\"B\",\"articles\":[{\"articleId\":2,\"articleTitle\":\"y\",\"tagId\":2}]},"
                + "{\"tagId\":3,\"tagName\":\"C\",\"articles\":[]}]", await _client.GetStringAsync("/Tag/GetTagList"));
        }

        [Fact]
        public async Task GetArticleListByTagIdGivesThatTagWithItsArticles()
        {
            SeedTags();
            Assert.Equal("{\"tagId\":2,\"tagName\":\"B\",\"articles\":[{\"articleId\":2,\"articleTitle\":\"y\",\"tagId\":2}]}",
                await _client.GetStringAsync("/Tag/GetArticleListByTagId/2"));
            // No tag 9 exists in the seed, and the endpoint answers 404 instead of an empty group.
            Assert.Equal(404, (int)(await _client.GetAsync("/Tag/GetArticleListByTagId/9")).StatusCode);
        }
    }
}
