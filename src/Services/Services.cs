/*
 * EF Core implementations of the data contracts, each using the request-scoped BlogContext. Every
 * query is run with ToListAsync before returning, so callers get in-memory lists rather than
 * deferred queries.
 */
using IServices;
using Microsoft.EntityFrameworkCore;
using Models;

namespace Services
{
    public class SiteTagService : ISiteTagService
    {
        private readonly BlogContext _context;

        public SiteTagService(BlogContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The bool becomes the stored flag: true matches IsShow 1 and false matches 0. A row with
        /// any other stored value matches neither.
        /// </summary>
        public async Task<IEnumerable<SiteTag>> GetSiteTagsByIsShowAsync(bool isShow) =>
            await _context.SiteTag.Where(s => s.IsShow == (isShow ? 1 : 0)).ToListAsync();

        public async Task<bool> AddEntityAsync(SiteTag entity)
        {
            _context.SiteTag.Add(entity);
            // Returns true when SaveChanges wrote at least one row. Database errors surface as
            // exceptions rather than as false.
            return await _context.SaveChangesAsync() > 0;
        }
    }

    public class TimeLineService : ITimeLineService
    {
        private readonly BlogContext _context;

        public TimeLineService(BlogContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<TimeLine>> GetAllTimeLinesOrderByTimeAsync() =>
            await _context.TimeLine.OrderBy(t => t.TimeLineTime).ToListAsync();
    }

    public class TagService : ITagService
    {
        private readonly BlogContext _context;

        public TagService(BlogContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<Tag>> GetAllTagsAsync() => await _context.Tag.ToListAsync();

        /// <summary>
        /// FindAsync looks up by primary key and yields null when no row matches, so callers must
        /// handle null.
        /// </summary>
        public async Task<Tag> GetTagByIdAsync(int tagId) => await _context.Tag.FindAsync(tagId);
    }

    public class ArticleTagService : IArticleTagService
    {
        private readonly BlogContext _context;

        public ArticleTagService(BlogContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<ArticleTag>> GetArticlesIdByTagIds(IEnumerable<int> tagIds) =>
            await _context.ArticleTag.Include(a => a.Article).Where(a => tagIds.Contains(a.TagId)).ToListAsync();

        public Task<IEnumerable<ArticleTag>> GetArticlesIdByTagId(int tagId) => GetArticlesIdByTagIds(new[] { tagId });
    }
}
