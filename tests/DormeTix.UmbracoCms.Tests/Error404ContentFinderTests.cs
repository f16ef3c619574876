using DormeTix.Core.Services;
using DormeTix.UmbracoCms.ContentFinders;
using NSubstitute;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.Routing;
using Umbraco.Cms.Core.Services.Navigation;
using Xunit;

namespace DormeTix.UmbracoCms.Tests;

public class Error404ContentFinderTests
{
    private readonly IDocumentNavigationQueryService _navigation = Substitute.For<IDocumentNavigationQueryService>();
    private readonly IPublishedContentStatusFilteringService _filtering = Substitute.For<IPublishedContentStatusFilteringService>();
    private readonly IPublishedRequestBuilder _request = Substitute.For<IPublishedRequestBuilder>();
    private readonly Dictionary<Guid, IPublishedContent> _published = new();

    public Error404ContentFinderTests()
    {
        // Each request starts with no content, so the finder is not skipped as a redirect.
        _request.PublishedContent.Returns((IPublishedContent?)null);
        // Every key passed in maps to its registered content, so all content built here counts as
        // available. Keys never registered throw instead.
        _filtering.FilterAvailable(default!, default).ReturnsForAnyArgs(x => x.Arg<IEnumerable<Guid>>().Select(k => _published[k]));
    }

    private IPublishedContent Published(string alias, params IPublishedContent[] children)
    {
        var content = Substitute.For<IPublishedContent>();
        content.Key.Returns(Guid.NewGuid());
        content.ContentType.Alias.Returns(alias);
        _published[content.Key] = content;
        // The children keys are the second argument of TryGetChildrenKeys, index 1.
        _navigation.TryGetChildrenKeys(content.Key, out _).Returns(x => { x[1] = children.Select(c => c.Key); return true; });
        return content;
    }

    private Task<bool> Find(params IPublishedContent[] roots)
    {
        // The root keys are the only argument of TryGetRootKeys, index 0.
        _navigation.TryGetRootKeys(out _).Returns(x => { x[0] = roots.Select(c => c.Key); return true; });
        return new Error404ContentFinder(new DormeTixContentService(_navigation, _filtering), _navigation, _filtering).TryFindContent(_request);
    }

    [Fact]
    public async Task Sets_the_home_pages_error404_child()
    {
        var error = Published("error404Page");
        Assert.True(await Find(Published("homePage", Published("textPage"), error)));
        _request.Received(1).SetPublishedContent(error);
    }

    [Fact]
    public async Task Sets_nothing_without_an_error404_child_or_a_published_root_or_on_a_redirect()
    {
        Assert.False(await Find(Published("homePage", Published("textPage"))));
        // With no roots there is no home page, so nothing is found.
        Assert.False(await Find());

        // An internal redirect that already carries content still reports success but must not
        // replace that content.
        var home = Published("homePage", Published("error404Page"));
        _request.IsInternalRedirect.Returns(true);
        _request.PublishedContent.Returns(home);
        Assert.True(await Find(home));
        _request.DidNotReceiveWithAnyArgs().SetPublishedContent(default!);
    }
}
