/*
 * Serves tag-to-article listings. One action returns every tag with its articles, cached in Redis
 * under "AllTagList" with expiry 6000. The other builds a single tag's listing by id, with no
 * caching. Both map the article links to mini DTOs first, then combine them with the tag records
 * through the same mapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dto;
using IMapperDto;
using IServices;
using log4net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Models;
using System.Linq;
using Utils;

namespace SingleBlog.Web.Controllers
{
    /// <summary>
    /// 有关标签
    /// </summary>
    [Route("[controller]/[action]")]
    [ApiController]
    public class TagController : ControllerBase
    {
        #region  构造函数
        private readonly IRedisClient _redisClient;

        public TagController(IArticleTagService articleTagService, IMapperToTagListDto mapperToTagListDto,
           ITagService tagService, IRedisClient redisClient)
        {
            _redisClient = redisClient;
            _tagService = tagService;
            _articleTagService = articleTagService;
            _mapperToTagListDto = mapperToTagListDto;
        }
        /// <summary>
        /// Dependencies are exposed as public get-only properties, assigned once in the
        /// constructor.
        /// </summary>
        public IArticleTagService _articleTagService { get; }
        public ITagService _tagService { get; }
        public IMapperToTagListDto _mapperToTagListDto { get; }
        #endregion
        #region 获取标签对应的文章


        /// <summary>
        /// 获取标签对应的文章
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ArticleTagDto>>> GetTagList()
        {
            // A null result means a cache miss, which triggers a rebuild from all tags.
            var articleTagsR = await _redisClient.GetAsync<List<ArticleTagDto>>("AllTagList");
            IEnumerable<ArticleTagDto> articleTagDtos;
            if (articleTagsR != null)
            {
                articleTagDtos = articleTagsR;
            }
            else
            {
                var tags = await _tagService.GetAllTagsAsync();
                // The article links for every tag are fetched in one call by passing all the tag
                // ids together.
                var articles =
                    await _articleTagService.GetArticlesIdByTagIds(tags.Select(a => a.TagId));



                // Two-step mapping: the links become mini article DTOs, which are then combined
                // with the full tag list into ArticleTagDto items.
                var dtos = await _mapperToTagListDto.MapperToMiniDtosAsync(articles);
                articleTagDtos = await _mapperToTagListDto.MapperToDtosAsync(dtos, tags);
                // The expiry 6000 is larger than the 1200 used by AboutController, so tag changes
                // take longer to appear here.
                await _redisClient.SetAsync("AllTagList", articleTagDtos, 6000);
            }
            return Ok(articleTagDtos);
        }
        /// <summary>
        /// 获取标签对应的文章
        /// </summary>
        [HttpGet("{tagId}")]
        public async Task<ActionResult<ArticleTagDto>> GetArticleListByTagId(int tagId)
        {
            var tag =await _tagService.GetTagByIdAsync(tagId);
            // An unknown tag id returns 404 before any article lookup.
            if (tag == null)
            {
                return NotFound();
            }
            var articles = await _articleTagService.GetArticlesIdByTagId(tag.TagId);
            var miniArticleDtos = await _mapperToTagListDto.MapperToMiniDtosAsync(articles);
            var articleTag = await _mapperToTagListDto.SingleMapperToDtosAsync(miniArticleDtos, tag);
            return Ok(articleTag);
        }
        #endregion
    }
}
