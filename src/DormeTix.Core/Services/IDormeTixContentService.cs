/*
 * Lets callers fetch the first available root content of a given published type.
 */
using Umbraco.Cms.Core.Models.PublishedContent;

namespace DormeTix.Core.Services;

public interface IDormeTixContentService
{
    T? GetHome<T>() where T : class, IPublishedContent;
}
