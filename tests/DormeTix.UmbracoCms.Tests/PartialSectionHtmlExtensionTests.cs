/*
 * Checks that PartialSection collects templates under a section name, keeping repeated identical
 * output once. It also checks that RenderPartialSection writes only that section's markup to the
 * view writer.
 */
using System.Text.Encodings.Web;
using DormeTix.UmbracoCms.Extensions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using NSubstitute;
using Xunit;

namespace DormeTix.UmbracoCms.Tests;

public class PartialSectionHtmlExtensionTests
{
    // Writes IHtmlContent as HTML, as MVC's view writer does
    private class HtmlWriter : StringWriter
    {
        /// <summary>
        /// Without this, base.Write would write the object's ToString text instead of its markup.
        /// </summary>
        public override void Write(object? value)
        {
            if (value is IHtmlContent content) content.WriteTo(this, HtmlEncoder.Default);
            else base.Write(value);
        }
    }

    /// <summary>
    /// The delegate ignores its argument and writes the given markup unchanged.
    /// </summary>
    private static Func<object, HelperResult> Template(string html) => _ => new HelperResult(w => w.WriteAsync(html));

    [Fact]
    public void Renders_each_template_once_per_section()
    {
        var writer = new HtmlWriter();
        var html = Substitute.For<IHtmlHelper>();
        // Gives the helper a fresh HttpContext and the capturing writer.
        html.ViewContext.Returns(new ViewContext { HttpContext = new DefaultHttpContext(), Writer = writer });

        html.PartialSection("bodyEnd", Template("<a/>"));
        html.PartialSection("bodyEnd", Template("<a/>"));
        html.PartialSection("bodyEnd", Template("<b/>"));
        // A section with nothing added writes nothing.
        html.RenderPartialSection("head");
        Assert.Equal("", writer.ToString());

        // The duplicate <a/> appears once, in the order it was first added.
        html.RenderPartialSection("bodyEnd");
        Assert.Equal("<a/><b/>", writer.ToString());
    }
}
