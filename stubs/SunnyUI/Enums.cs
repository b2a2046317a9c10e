// Stand-in for the Sunny.UI control library, written from the project's callers on plain WinForms controls: its enums, colours and frame interface.
using System.Drawing;

namespace Sunny.UI
{
    public enum UIStyle { Custom, Orange, Red }

    public enum UIMenuStyle { Custom }

    public enum UIDropDownStyle { DropDown, DropDownList }

    /// <summary>Page frame of a tab control; the callers only ever set it to null.</summary>
    public interface IFrame { }

    public static class UIColor
    {
        public static readonly Color Blue = Color.FromArgb(80, 160, 255);
    }
}
