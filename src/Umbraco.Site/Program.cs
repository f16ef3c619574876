/*
 * Boots the Umbraco site with back office and website, placing the rewrite middleware ahead of
 * Umbraco's pipeline.
 */
using DormeTix.UmbracoCms.Middleware;

var builder = WebApplication.CreateBuilder(args);
builder.CreateUmbracoBuilder().AddBackOffice().AddWebsite().AddComposers().Build();

var app = builder.Build();
await app.BootUmbracoAsync();
// It is registered before UseUmbraco, so it handles requests ahead of Umbraco's middleware and
// endpoints.
app.UseDormeTixRewriteMiddleware();
app.UseUmbraco()
    .WithMiddleware(u => { u.UseBackOffice(); u.UseWebsite(); })
    .WithEndpoints(u => { u.UseBackOfficeEndpoints(); u.UseWebsiteEndpoints(); });
await app.RunAsync();
