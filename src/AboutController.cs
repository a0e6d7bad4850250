/*
 * Serves the about-page data over HTTP: the list of visible site tags (guest messages) and the
 * site timeline, plus a POST that stores a new site tag. Both GET actions read through Redis first
 * under a fixed key. On a miss they load from the service, map the result to DTOs and write it
 * back with expiry 1200. The services, mappers and Redis client are injected once through the
 * constructor and held in readonly fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Dto;
using NetHelper;
using IMapperDto;
using IServices;
using log4net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models;
using Utils;

namespace SingleBlog.Web.Controllers
{
    /// <summary>
    /// 有关网站
    /// </summary>
    [Route("[controller]/[action]")]
    [ApiController]
    public class AboutController : ControllerBase
    {
        #region 构造函数
        private readonly IRedisClient _redisClient;
        private readonly ISiteTagService _siteTagService;
        private readonly ITimeLineService _timeLineService;
        private readonly IMapperToSiteTagDto _mapperToSiteTagDto;
        private readonly IMapperToTimeLineDto _mapperToTimeLineDto;

        public AboutController(ISiteTagService siteTagService, ITimeLineService timeLineService, IMapperToSiteTagDto mapperToSiteTagDto,
            IMapperToTimeLineDto mapperToTimeLineDto, IRedisClient redisClient)
        {
            _redisClient = redisClient;
            _siteTagService = siteTagService;
            _timeLineService = timeLineService;
            _mapperToSiteTagDto = mapperToSiteTagDto;
            _mapperToTimeLineDto = mapperToTimeLineDto;
        }



        #endregion

        #region 获取所有人的留言标签,数据对象:SiteTagDto
        /// <summary>
        /// 获取所有人的留言标签,数据对象:SiteTagDto
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<SiteTagDto>>> GetAllSiteTag()
        {
            // A null result is treated as a cache miss; any non-null list, even an empty one, is
            // returned as is without calling the service.
            var siteTagDtosR = await _redisClient.GetAsync<List<SiteTagDto>>("AllSiteTag");
            IEnumerable<SiteTagDto> siteTagDtos;
            if (siteTagDtosR != null)
            {
                siteTagDtos = siteTagDtosR;
            }
            else
            {
                // Only tags flagged as shown (true) are loaded, so tags changed after caching stay
                // out of the response until the cached entry expires.
                var siteTags = await _siteTagService.GetSiteTagsByIsShowAsync(true);
                siteTagDtos = await _mapperToSiteTagDto.MapperToDtosAsync(siteTags);
                await _redisClient.SetAsync("AllSiteTag", siteTagDtos, 1200);
            }
            return Ok(siteTagDtos);
        }
        #endregion

        #region 获取网站时间轴
        /// <summary>
        /// 获取网站时间轴,数据对象:TimeLineDto
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<TimeLineDto>>> GetAllTimeLine()
        {
            // Same cache-aside flow as GetAllSiteTag under key "AllTimeLine"; the service supplies
            // the entries already ordered by time.
            var timeLineDtoR = await _redisClient.GetAsync<List<TimeLineDto>>("AllTimeLine");
            IEnumerable<TimeLineDto> timelinesDtos;
            if (timeLineDtoR != null)
            {
                timelinesDtos = timeLineDtoR;
            }
            else
            {
                var timelines = await _timeLineService.GetAllTimeLinesOrderByTimeAsync();
                timelinesDtos = await _mapperToTimeLineDto.MapperToDtosAsync(timelines);
                await _redisClient.SetAsync("AllTimeLine", timelinesDtos, 1200);
            }
            return Ok(timelinesDtos);
        }

        #endregion

        #region 添加留言,数据对象:反馈状态码 int
        /// <summary>
        /// 添加留言,数据对象:反馈状态码 int
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> AddSiteTag(SiteTag siteTag)
        {
            // Server values overwrite whatever the client sent: the creation time is set to local
            // now, and likes start at 0. IsShow 0 leaves the tag hidden, because GetAllSiteTag
            // only loads shown tags.
            siteTag.SitetagCreateTime = DateTime.Now;
            siteTag.IsShow = 0;
            siteTag.SitetagLikes = 0;
            // The title is HTML-encoded before storing, so "<b>" is saved as "&lt;b&gt;".
            siteTag.SitetagTitle = System.Web.HttpUtility.HtmlEncode(siteTag.SitetagTitle);
            // The HTTP status is always 200. The outcome is carried in the body code instead: 200
            // when the service reports success, 500 otherwise.
            var Code = (await _siteTagService.AddEntityAsync(siteTag)) ? (int)HttpStatusCode.OK : (int)HttpStatusCode.InternalServerError;
            return Ok(new ResponseCode<int>(Code));
        }
        #endregion

       
    }
}
