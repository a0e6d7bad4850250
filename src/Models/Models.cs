/*
 * EF Core entities for the SQLite store, plus a context that exposes one table per entity.
 * ArticleTag links an Article to a tag through TagId and carries a navigation to that article.
 */
using Microsoft.EntityFrameworkCore;

namespace Models
{
    public class SiteTag
    {
        public int SitetagId { get; set; }
        public string SitetagTitle { get; set; }
        public DateTime SitetagCreateTime { get; set; }
        /// <summary>
        /// Stored as an int, not a bool. The services treat 1 as shown and 0 as hidden, so a row
        /// created without setting it stays hidden.
        /// </summary>
        public int IsShow { get; set; }
        public int SitetagLikes { get; set; }
    }

    public class TimeLine
    {
        public int TimeLineId { get; set; }
        public string TimeLineTitle { get; set; }
        public DateTime TimeLineTime { get; set; }
    }

    public class Tag
    {
        public int TagId { get; set; }
        public string TagName { get; set; }
    }

    public class Article
    {
        public int ArticleId { get; set; }
        public string ArticleTitle { get; set; }
    }

    public class ArticleTag
    {
        public int ArticleTagId { get; set; }
        public int ArticleId { get; set; }
        public int TagId { get; set; }
        /// <summary>
        /// Loaded only when a query calls Include. The MiniArticleDto map reads ArticleTitle from
        /// it.
        /// </summary>
        public Article Article { get; set; }
    }

    public class BlogContext : DbContext
    {
        public BlogContext(DbContextOptions<BlogContext> options) : base(options)
        {
        }

        public DbSet<SiteTag> SiteTag { get; set; }
        public DbSet<TimeLine> TimeLine { get; set; }
        public DbSet<Tag> Tag { get; set; }
        public DbSet<Article> Article { get; set; }
        public DbSet<ArticleTag> ArticleTag { get; set; }
    }
}
