using System;

namespace JalreNor
{
    /// <summary>
    /// Which corners of a placed tooltip fall off the screen.
    /// </summary>
    public class TooltipOverflow
    {
        public bool BottomLeftCorner;
        public bool TopLeftCorner;
        public bool TopRightCorner;
        public bool BottomRightCorner;

        public bool IsAny
        {
            get { return BottomLeftCorner || TopLeftCorner || TopRightCorner || BottomRightCorner; }
        }

        /// <summary>
        /// Turns the position away from the overflowing sides: a tooltip growing up past the top grows down
        /// instead, one growing right past the right edge grows left, and so on. Middle positions keep the axis
        /// they are centred on, and a Mouse position stays a Mouse position.
        /// </summary>
        public TipPosition SuggestNewPosition(TipPosition tipPosition)
        {
            string name = tipPosition.ToString();
            string prefix = name.StartsWith("Mouse") ? "Mouse" : string.Empty;
            name = name.Substring(prefix.Length);

            if (name.StartsWith("Top") && TopLeftCorner && TopRightCorner)
                name = "Bottom" + name.Substring("Top".Length);
            else if (name.StartsWith("Bottom") && BottomLeftCorner && BottomRightCorner)
                name = "Top" + name.Substring("Bottom".Length);

            if (name.Contains("Right") && TopRightCorner && BottomRightCorner)
                name = name.Replace("Right", "Left");
            else if (name.Contains("Left") && TopLeftCorner && BottomLeftCorner)
                name = name.Replace("Left", "Right");

            return (TipPosition)Enum.Parse(typeof(TipPosition), prefix + name);
        }
    }
}
