/*
 * Contracts for turning entity lists into DTOs. The tag-list mapper works in two steps: it first
 * flattens article links into MiniArticleDto items, then groups those items under each Tag.
 */
using Dto;
using Models;

namespace IMapperDto
{
    public interface IMapperToSiteTagDto
    {
        Task<IEnumerable<SiteTagDto>> MapperToDtosAsync(IEnumerable<SiteTag> siteTags);
    }

    public interface IMapperToTimeLineDto
    {
        Task<IEnumerable<TimeLineDto>> MapperToDtosAsync(IEnumerable<TimeLine> timeLines);
    }

    public interface IMapperToTagListDto
    {
        Task<IEnumerable<MiniArticleDto>> MapperToMiniDtosAsync(IEnumerable<ArticleTag> articleTags);
        Task<IEnumerable<ArticleTagDto>> MapperToDtosAsync(IEnumerable<MiniArticleDto> dtos, IEnumerable<Tag> tags);
        Task<ArticleTagDto> SingleMapperToDtosAsync(IEnumerable<MiniArticleDto> dtos, Tag tag);
    }
}
