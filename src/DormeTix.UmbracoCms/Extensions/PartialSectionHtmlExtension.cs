/*
 * Lets Razor views register markup for a named section and write it out later in the same request.
 * PartialSection renders the template once, hashes the text and stores the template in
 * HttpContext.Items under prefix, name and hash. Identical markup registered twice under one name
 * is therefore kept once. RenderPartialSection writes every stored template for that name, so
 * registration must come before rendering.
 */
using System.Text;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Razor;
using System.Security.Cryptography;
using System.Text.Encodings.Web;

namespace DormeTix.UmbracoCms.Extensions
{
    public static class PartialSectionHtmlExtension
    {
        public static IHtmlHelper PartialSection(this IHtmlHelper htmlHelper, string name, Func<object, HelperResult> template)
        {
            var hash = GetHash(GetString(template.Invoke(null)));
            var key = "_dormetix_partial_section_" + name + "_" + hash;

            if (!htmlHelper.ViewContext.HttpContext.Items.ContainsKey(key))
            {
                // The first registration wins. A later template with the same output keeps the
                // stored delegate.
                htmlHelper.ViewContext.HttpContext.Items[key] = template;
            }

            // Null writes nothing, so "@Html.PartialSection(...)" adds no output where it is
            // called.
            return null!;
        }

        public static IHtmlHelper RenderPartialSection(this IHtmlHelper htmlHelper, string name)
        {
            foreach (var key in htmlHelper.ViewContext.HttpContext.Items.Keys)
            {
                // The trailing underscore keeps names apart: "head" does not match keys for
                // "headScriptsLoad".
                if (key.ToString()?.StartsWith("_dormetix_partial_section_" + name + "_") ?? false)
                {
                    if (htmlHelper.ViewContext.HttpContext.Items[key] is Func<object, HelperResult> template)
                    {
                        // The template runs again here, so its markup is produced a second time
                        // rather than reused from hashing.
                        htmlHelper.ViewContext.Writer.Write(template(null));
                    }
                }
            }
            return null!;
        }

        private static string GetString(IHtmlContent content)
        {
            using var writer = new System.IO.StringWriter();
            content.WriteTo(writer, HtmlEncoder.Default);
            return writer.ToString();
        }

        private static string GetHash(string input)
        {
            using var sha256 = SHA256.Create();
            var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
            var builder = new StringBuilder();
            foreach (var byteValue in hashBytes)
            {
                // Each byte becomes two lowercase hex digits, so a SHA-256 hash gives 64
                // characters.
                builder.Append(byteValue.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
