/*
 * Wraps AutoMapper in task-returning mappers, though every method runs synchronously and returns a
 * completed task. Tag lists are built by mapping each Tag and then attaching the MiniArticleDto
 * items whose TagId matches. One flat article list can therefore serve many tags.
 */
using AutoMapper;
using Dto;
using IMapperDto;
using Models;

namespace MapperDto
{
    public class MapperToSiteTagDto : IMapperToSiteTagDto
    {
        private readonly IMapper _mapper;

        public MapperToSiteTagDto(IMapper mapper)
        {
            _mapper = mapper;
        }

        public Task<IEnumerable<SiteTagDto>> MapperToDtosAsync(IEnumerable<SiteTag> siteTags) =>
            Task.FromResult(_mapper.Map<IEnumerable<SiteTagDto>>(siteTags));
    }

    public class MapperToTimeLineDto : IMapperToTimeLineDto
    {
        private readonly IMapper _mapper;

        public MapperToTimeLineDto(IMapper mapper)
        {
            _mapper = mapper;
        }

        public Task<IEnumerable<TimeLineDto>> MapperToDtosAsync(IEnumerable<TimeLine> timeLines) =>
            Task.FromResult(_mapper.Map<IEnumerable<TimeLineDto>>(timeLines));
    }

    public class MapperToTagListDto : IMapperToTagListDto
    {
        private readonly IMapper _mapper;

        public MapperToTagListDto(IMapper mapper)
        {
            _mapper = mapper;
        }

        public Task<IEnumerable<MiniArticleDto>> MapperToMiniDtosAsync(IEnumerable<ArticleTag> articleTags) =>
            Task.FromResult(_mapper.Map<IEnumerable<MiniArticleDto>>(articleTags));

        /// <summary>
        /// Task.WhenAll keeps the order of tags, so the resulting array lines up with the input.
        /// Each tag rescans dtos, so the cost grows with tags times articles.
        /// </summary>
        public async Task<IEnumerable<ArticleTagDto>> MapperToDtosAsync(IEnumerable<MiniArticleDto> dtos, IEnumerable<Tag> tags) =>
            await Task.WhenAll(tags.Select(tag => SingleMapperToDtosAsync(dtos, tag)));

        public Task<ArticleTagDto> SingleMapperToDtosAsync(IEnumerable<MiniArticleDto> dtos, Tag tag)
        {
            // The Tag map fills TagId and TagName only; Articles is assigned on the next line.
            var articleTagDto = _mapper.Map<ArticleTagDto>(tag);
            // ToList fixes the filtered result so the DTO holds no lazy query over dtos. A tag
            // with no match gets an empty list, which serializes as [], as for tag C in the tests.
            articleTagDto.Articles = dtos.Where(d => d.TagId == tag.TagId).ToList();
            return Task.FromResult(articleTagDto);
        }
    }
}
