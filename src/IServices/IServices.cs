/*
 * Data-access contracts over the blog store, resolved through dependency injection as scoped
 * services.
 */
using Models;

namespace IServices
{
    public interface ISiteTagService
    {
        Task<IEnumerable<SiteTag>> GetSiteTagsByIsShowAsync(bool isShow);
        Task<bool> AddEntityAsync(SiteTag entity);
    }

    public interface ITimeLineService
    {
        Task<IEnumerable<TimeLine>> GetAllTimeLinesOrderByTimeAsync();
    }

    public interface ITagService
    {
        Task<IEnumerable<Tag>> GetAllTagsAsync();
        Task<Tag> GetTagByIdAsync(int tagId);
    }

    public interface IArticleTagService
    {
        /// <summary>
        /// Returns ArticleTag link rows whose TagId is among tagIds, each with its Article loaded.
        /// </summary>
        Task<IEnumerable<ArticleTag>> GetArticlesIdByTagIds(IEnumerable<int> tagIds);
        Task<IEnumerable<ArticleTag>> GetArticlesIdByTagId(int tagId);
    }
}
