/*
 * Pipeline extension that returns the application builder unchanged and adds no middleware.
 */
using Microsoft.AspNetCore.Builder;

namespace DormeTix.UmbracoCms.Middleware;

public static class RewriteMiddleware
{
    public static IApplicationBuilder UseDormeTixRewriteMiddleware(this IApplicationBuilder app)
    {
        return app;
    }
}
