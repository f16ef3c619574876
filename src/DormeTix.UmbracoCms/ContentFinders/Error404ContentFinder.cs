/*
 * Supplies the page Umbraco shows when normal routing finds no content. It finds the home node
 * through the DormeTix content service and takes its first published child whose content type
 * alias contains "error404". That page becomes the request's content. The composer registers this
 * class as the last-chance finder.
 */
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.Routing;
using DormeTix.Core.Services;
using Umbraco.Cms.Core.Services.Navigation;
using Umbraco.Extensions;

namespace DormeTix.UmbracoCms.ContentFinders;

public class Error404ContentFinder : IContentLastChanceFinder
{
    private readonly IDormeTixContentService _contentService;
    private readonly IDocumentNavigationQueryService _navigationQueryService;
    private readonly IPublishedContentStatusFilteringService _statusFilteringService;
    public Error404ContentFinder(IDormeTixContentService contentService, IDocumentNavigationQueryService navigationQueryService, IPublishedContentStatusFilteringService statusFilteringService)
    {
        _contentService = contentService;
        _navigationQueryService = navigationQueryService;
        _statusFilteringService = statusFilteringService;
    }

    public async Task<bool> TryFindContent(IPublishedRequestBuilder request)
    {
        // Redirects and internal redirects are left alone, so this finder never replaces their
        // target.
        if (!request.IsInternalRedirect && !request.IsRedirect())
        {
            IPublishedContent? errorPage = null;
            var startNode = _contentService.GetHome<IPublishedContent>();
            if (startNode is not null)
            {
                // Only direct children of home are checked, and case is ignored: an alias
                // "Error404Page" lowers to "error404page" and matches.
                errorPage = startNode.FirstChild(_navigationQueryService, _statusFilteringService, x => x.ContentType.Alias.ToLowerInvariant().Contains("error404"));
            }
            if (errorPage is not null)
            {
                request.SetPublishedContent(errorPage);
                return true;
            }
        }

        // With no error page, the finder reports success only if earlier routing already set
        // content.
        return request.PublishedContent is not null;
    }
}
