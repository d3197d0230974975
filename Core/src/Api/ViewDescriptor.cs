/*
 * Data shapes the back end returns for a screen. The System.Text.Json attributes choose the
 * subclass from the "type" property: "list", "gallery" or "web". A list carries items, optional
 * filter groups and a filter id. A gallery carries media, and a web view carries HTML or a URL.
 * MyStay holds the path of the view that sign-in opens.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Glad.Api.Models
{
    /// <summary>
    /// A screen as the API describes it; "type" names the kind.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
    [JsonDerivedType(typeof(ListViewDescriptor), "list")]
    [JsonDerivedType(typeof(GalleryViewDescriptor), "gallery")]
    [JsonDerivedType(typeof(WebViewDescriptor), "web")]
    public class ViewDescriptor
    {
        public string Title { get; set; }
    }

    public class ListViewDescriptor : ViewDescriptor
    {
        public List<ListItem> Items { get; set; }
        public FilterGroups Filters { get; set; }
        public string FilterGroupId { get; set; }
    }

    public class ListItem
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Preview { get; set; }
        public bool MessageRead { get; set; }
        /// <summary>
        /// A tap on an item with an empty Path opens nothing. Otherwise a view page for this path
        /// is pushed, with the item's Title as its title.
        /// </summary>
        public string Path { get; set; }
    }

    public class GalleryViewDescriptor : ViewDescriptor
    {
        public List<Media> Media { get; set; }
    }

    public class WebViewDescriptor : ViewDescriptor
    {
        public string Html { get; set; }
        public string Url { get; set; }
    }

    public class Media
    {
        public string Thumbnail { get; set; }
        public string Url { get; set; }
    }

    public class FilterGroups
    {
        public string Title { get; set; }
        public List<FilterGroup> Groups { get; set; }
    }

    public class FilterGroup
    {
        public string Id { get; set; }
        public string Title { get; set; }
    }

    public class MyStay
    {
        public string Path { get; set; }
    }
}
