// Stand-in for the HandyControl package, which is not served here: the data types its callers set.
using System;
using System.Windows;

namespace HandyControl.Data
{
    public class GrowlInfo
    {
        public string Message { get; set; }
        public string CancelStr { get; set; }
        public string ConfirmStr { get; set; }
        public Func<bool, bool> ActionBeforeClose { get; set; }
    }

    public class MessageBoxInfo
    {
        public string Message { get; set; }
        public string Caption { get; set; }
        public MessageBoxButton Button { get; set; }
        public string IconBrushKey { get; set; }
        public string IconKey { get; set; }
    }

    public static class ResourceToken
    {
        public const string AccentBrush = nameof(AccentBrush);
        public const string AskGeometry = nameof(AskGeometry);
    }

    public enum SkinType
    {
        Default,
        Dark
    }
}
