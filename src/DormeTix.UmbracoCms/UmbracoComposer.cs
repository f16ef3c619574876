/*
 * Runs during Umbraco startup to register the DormeTix content service and install the 404 content
 * finder as the last-chance finder.
 */
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Services;
using DormeTix.UmbracoCms.ContentFinders;
using DormeTix.Core.Services;

using Umbraco.Extensions;

namespace DormeTix.UmbracoCms
{
    public class UmbracoComposer : IComposer
    {
        public void Compose(IUmbracoBuilder builder)
        {
            // AddUnique replaces any earlier registration of this interface.
            builder.Services.AddUnique<IDormeTixContentService, DormeTixContentService>();
            builder.SetContentLastChanceFinder<Error404ContentFinder>();
        }
    }
}
