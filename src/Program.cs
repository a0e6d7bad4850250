/*
 * Composes the web app from controllers, a SQLite BlogContext, one shared Redis connection, scoped
 * data services, AutoMapper maps and the DTO mappers. It then creates the database schema before
 * serving requests.
 */
using Dto;
using IMapperDto;
using IServices;
using MapperDto;
using Microsoft.EntityFrameworkCore;
using Models;
using Services;
using StackExchange.Redis;
using Utils;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddDbContext<BlogContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Blog")));
// One multiplexer serves the whole process. Connect runs when the service is first resolved, so a
// bad Redis connection string fails at that point.
builder.Services.AddSingleton<IConnectionMultiplexer>(_ => ConnectionMultiplexer.Connect(builder.Configuration.GetConnectionString("Redis")));
builder.Services.AddSingleton<IRedisClient, RedisClient>();
builder.Services.AddScoped<ISiteTagService, SiteTagService>();
builder.Services.AddScoped<ITimeLineService, TimeLineService>();
builder.Services.AddScoped<ITagService, TagService>();
builder.Services.AddScoped<IArticleTagService, ArticleTagService>();
builder.Services.AddAutoMapper(config =>
{
    config.CreateMap<SiteTag, SiteTagDto>();
    config.CreateMap<TimeLine, TimeLineDto>();
    config.CreateMap<Tag, ArticleTagDto>();
    // ArticleTag has no title of its own, so the title is read from the Article navigation. If a
    // query skips Include, the title comes out null.
    config.CreateMap<ArticleTag, MiniArticleDto>().ForMember(d => d.ArticleTitle, o => o.MapFrom(s => s.Article.ArticleTitle));
});
builder.Services.AddScoped<IMapperToSiteTagDto, MapperToSiteTagDto>();
builder.Services.AddScoped<IMapperToTimeLineDto, MapperToTimeLineDto>();
builder.Services.AddScoped<IMapperToTagListDto, MapperToTagListDto>();

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema from the model only when the database does not exist yet; it
    // does not migrate an existing database.
    scope.ServiceProvider.GetRequiredService<BlogContext>().Database.EnsureCreated();
}

app.MapControllers();
app.Run();
