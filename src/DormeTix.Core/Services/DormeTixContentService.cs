/*
 * Finds the site's home node. It reads the root document keys from the navigation service and
 * keeps the ones the status filter reports as available. It then returns the first of those that
 * is of the requested published type.
 */
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.Services.Navigation;

namespace DormeTix.Core.Services;

public class DormeTixContentService : IDormeTixContentService
{
    private readonly IDocumentNavigationQueryService _navigationQueryService;
    private readonly IPublishedContentStatusFilteringService _statusFilteringService;
    public DormeTixContentService(IDocumentNavigationQueryService navigationQueryService, IPublishedContentStatusFilteringService statusFilteringService)
    {
        _navigationQueryService = navigationQueryService;
        _statusFilteringService = statusFilteringService;
    }

    /// <summary>
    /// Returns null when the root keys can't be read or when no available root is a T. For example,
    /// roots Settings then Home with T as the Home type yield Home.
    /// </summary>
    public T? GetHome<T>() where T : class, IPublishedContent
    {
        return _navigationQueryService.TryGetRootKeys(out var rootKeys)
            ? _statusFilteringService.FilterAvailable(rootKeys, null).OfType<T>().FirstOrDefault()
            : null;
    }
}
