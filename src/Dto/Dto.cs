/*
 * Shapes returned to clients: flat copies of site tag and timeline rows, and tags grouped with the
 * articles that carry them. SiteTagDto leaves out the entity's IsShow flag, so clients never see
 * it.
 */
namespace Dto
{
    public class SiteTagDto
    {
        public int SitetagId { get; set; }
        public string SitetagTitle { get; set; }
        public DateTime SitetagCreateTime { get; set; }
        public int SitetagLikes { get; set; }
    }

    public class TimeLineDto
    {
        public int TimeLineId { get; set; }
        public string TimeLineTitle { get; set; }
        public DateTime TimeLineTime { get; set; }
    }

    public class MiniArticleDto
    {
        public int ArticleId { get; set; }
        public string ArticleTitle { get; set; }
        public int TagId { get; set; }
    }

    public class ArticleTagDto
    {
        public int TagId { get; set; }
        public string TagName { get; set; }
        /// <summary>
        /// AutoMapper does not fill this from a Tag; it is set afterwards to the articles whose
        /// TagId matches.
        /// </summary>
        public IEnumerable<MiniArticleDto> Articles { get; set; }
    }
}
