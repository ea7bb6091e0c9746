// Stand-in for the HandyControl package, which is not served here: the skins, loaded once a skin
// and kept until the cache is cleared.
using System;
using System.Collections.Generic;
using System.Windows;
using HandyControl.Data;
using HandyControl.Themes;

namespace HandyControl.Themes
{
    public static class SharedResourceDictionary
    {
        public static Dictionary<Uri, ResourceDictionary> SharedDictionaries { get; } = new Dictionary<Uri, ResourceDictionary>();
    }
}

namespace HandyControl.Tools
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Themes/SkinDefault.xaml or Themes/SkinDark.xaml: the brushes that Themes/Theme.xaml uses.
        /// </summary>
        public static ResourceDictionary GetSkin(SkinType skin)
        {
            var source = new Uri($"pack://application:,,,/HandyControl;component/Themes/Skin{skin}.xaml", UriKind.Absolute);
            if (!SharedResourceDictionary.SharedDictionaries.TryGetValue(source, out var dictionary))
                SharedResourceDictionary.SharedDictionaries[source] = dictionary = new ResourceDictionary { Source = source };
            return dictionary;
        }
    }
}
