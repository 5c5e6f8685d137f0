/*
 * Draws a simple HTML-like XML markup into a fixed-size bitmap, with links reported to the host as
 * LinkLabel controls. Callers register CSS-like rule strings per tag with SetStyle or DefineStyle.
 * They then pass XML nodes to RenderText, RenderBullet or RenderImage. Each render call resolves
 * the node's style through ApplyStyle, skips the node when ClassesMatch rejects it, draws at the
 * shared CursorX/CursorY position and moves that position on. The "B" and "DIALOG" styles made by
 * the constructor are read throughout. GetRequiredHeight reports how far the drawing reached,
 * Reset clears the bitmap and position for a new pass, and GetBitmap hands out the drawn image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// class for rendering an image of formatted text. This allows a simple form
/// of HTML related documents to be rendered into a bitmap.
/// </summary>
internal sealed class MarkupRenderer : IDisposable
{
    #region Delegate
    /// <summary>
    /// Processing for hyperlink
    /// </summary>
    /// <param name="href">hyperlink url</param>
    public delegate void LinkUrlHandler(string href);
    /// <summary>
    /// Register a link control created while rendering.
    /// </summary>
    public delegate void LinkCreatedHandler(Control control);
    #endregion

    #region RenderStyle
    /// <summary>
    /// Status regarding the style of the fonts etc.
    /// </summary>
    public struct RenderStyle
    {
        public Font TextFont;
        public Color ForeColor;
        public Color BackColor;
        public Color BorderColor;
        /// <summary>
        /// Styles made by CreateDefaultStyle() or DefineStyle use -1 here for "not set". default(RenderStyle)
        /// has 0.
        /// </summary>
        public int FixedWidth;
        /// <summary>
        /// Read by ParseStyleRules from a "height" rule and by DefineStyle; the rendering methods
        /// shown do not read it.
        /// </summary>
        public int FixedHeight;
        /// <summary>
        /// The four padding fields can be set one by one or together by the "padding" shorthand,
        /// which takes one to four numbers in CSS order.
        /// </summary>
        public int PaddingTop;
        public int PaddingBottom;
        public int PaddingLeft;
        public int PaddingRight;
        /// <summary>
        /// The four margin fields are set one by one, or all at once by the "border" shorthand in
        /// ParseStyleRules, which writes margins rather than border values.
        /// </summary>
        public int MarginTop;
        public int MarginBottom;
        public int MarginLeft;
        public int MarginRight;
        /// <summary>
        /// Set by "border-width" and cleared to 0 by "text-indent: inherit". In RenderImage a value
        /// above 0 makes an outline in BorderColor.
        /// </summary>
        public int BorderWidth;
        /// <summary>
        /// Filled from a "border-style" rule parsed as an integer. RenderText and RenderImage use
        /// rounded corners only when this is above 0.
        /// </summary>
        public int CornerRadius;
        /// <summary>
        /// Resource name of a bullet icon that RenderText draws left of the text. Set by
        /// "url-background" and empty by default.
        /// </summary>
        public string ImageKey;
    }
    #endregion

    #region Local Variable
    /// <summary>
    /// background color
    /// </summary>
    private Color _colour;
    /// <summary>
    /// font
    /// </summary>
    private Font _font = null;
    /// <summary>
    /// image width
    /// </summary>
    private int _width = 0;
    /// <summary>
    /// image height
    /// </summary>
    private int _height = 0;
    /// <summary>
    /// an image
    /// </summary>
    private Bitmap _dialogBitmap;
    /// <summary>
    /// graphics of the image
    /// </summary>
    private Graphics _dialogGraphic;
    /// <summary>
    /// current vertical drawing position
    /// </summary>
    public int CursorY;
    /// <summary>
    /// current horizontal drawing position
    /// </summary>
    public int CursorX;
    /// <summary>
    /// height of the current row of images
    /// </summary>
    public int ImageRowHeight;
    /// <summary>
    /// extra indent of the text
    /// </summary>
    public int Indent;
    /// <summary>
    /// called for every link control that is created
    /// </summary>
    public LinkCreatedHandler LinkCreated;
    /// <summary>
    /// called when a link is clicked
    /// </summary>
    public LinkUrlHandler LinkClicked;
    /// <summary>
    /// dictionary of Style.
    /// </summary>
    private Dictionary<string, RenderStyle> _styleSheets = new Dictionary<string, RenderStyle>();
    /// <summary>
    /// The list of active classes.
    /// </summary>
    private List<string> _activeClasses = new List<string>();
    #endregion
    #region Constructor & Destructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    /// <param name="color">background color</param>
    /// <param name="font">font</param>
    public MarkupRenderer(int width, int height, Color color, Font font)
    {
        // Size, background and font are stored before the styles are built, because
        // CreateDefaultStyle reads _font.
        _width = width;
        _height = height;
        _colour = color;
        _font = font;
        CursorX = 0;
        CursorY = 0;
        ImageRowHeight = 0;
        Indent = 0;

        // The bitmap keeps this size for the renderer's lifetime. GetRequiredHeight only reports
        // how much of it the content used.
        _dialogBitmap = new Bitmap(width, height);
        _dialogGraphic = Graphics.FromImage(_dialogBitmap);
        _dialogGraphic.Clear(_colour);

        // "B" and "DIALOG" must exist before any rendering. Reset reads "B", and RenderText,
        // RenderImage, RenderBullet, AddStyleSetColor and GetRequiredHeight read "DIALOG". _font
        // has to be assigned first because CreateDefaultStyle() reads its name.
        SetStyle("B", "font-family: " + font.Name + "; color: " + ToHexColor(SystemColors.ControlText) + "; background-color: " + ToHexColor(color) + ";");
        // Both base styles start identical. Later SetStyle calls on "B" or "DIALOG" merge into
        // them rather than replace them.
        SetStyle("DIALOG", "font-family: " + font.Name + "; color: " + ToHexColor(SystemColors.ControlText) + "; background-color: " + ToHexColor(color) + ";");
    }

    /// <summary>
    /// Clear the image and reset the drawing position and the active classes.
    /// </summary>
    public void Reset()
    {
        // The clear color comes from the "B" style, so a later "background-color" rule on "B"
        // changes what Reset paints, while the constructor painted the color argument.
        RenderStyle stl = GetStyle("B");
        _dialogGraphic.Clear(stl.BackColor);
        // Active classes, position, image row height and the bullet Indent are all cleared, so the
        // next pass starts at the top-left with no classes.
        _activeClasses.Clear();
        CursorX = 0;
        CursorY = 0;
        ImageRowHeight = 0;
        Indent = 0;
    }

    /// <summary>
    /// Release the styles.
    /// </summary>
    public void Dispose()
    {
        // Only the style dictionary is emptied. After this, GetStyle returns default(RenderStyle)
        // for every tag.
        _styleSheets.Clear();
    }
    #endregion

    #region SetStyle
    /// <summary>
    /// Set Style of CSS.
    /// </summary>
    /// <remarks>The Style is created if it does not exist yet,
    /// otherwise the given format is applied to the existing Style.</remarks>
    /// <param name="strTag">tag</param>
    /// <param name="strStyleSheet">Style format</param>
    public void SetStyle(string strTag, string strStyleSheet)
    {
        // Tag keys are stored uppercase, so "dialog" and "DIALOG" name the same style in SetStyle,
        // GetStyle and ApplyStyle.
        strTag = strTag.ToUpper();

        // On a first call the tag gets a fresh default style. On later calls the rules are layered
        // over what is already stored.
        if (!_styleSheets.ContainsKey(strTag))
        {
            // A new tag starts from the CreateDefaultStyle() defaults. An existing tag keeps every property
            // the new rule string does not name.
            _styleSheets.Add(strTag, CreateDefaultStyle());
        }

        // RenderStyle is a struct, so this is a copy. It has to be written back after parsing or
        // the changes are lost.
        RenderStyle stl = _styleSheets[strTag];

        ParseStyleRules(strStyleSheet, ref stl);

        // Writes the modified copy back under the uppercase key.
        _styleSheets[strTag] = stl;
    }
    /// <summary>
    /// Set parameter to StyleSheets.
    /// </summary>
    /// <param name="tag">name of tag</param>
    /// <param name="font">Font</param>
    /// <param name="color">color of charactor</param>
    /// <param name="background">color of background</param>
    /// <param name="padding_top">top space of the padding inside the border</param>
    /// <param name="padding_bottom">bottom space of the padding inside the border</param>
    /// <param name="padding_left">left space of the padding inside the border</param>
    /// <param name="padding_right">right space of the padding inside the border</param>
    /// <param name="margin_top">top space of the margin outside the border</param>
    /// <param name="margin_bottom">bottom space of the margin outside the border</param>
    /// <param name="margin_left">left space of the margin outside the border</param>
    /// <param name="margin_right">right space of the margin outside the border</param>
    /// <param name="bordersize">size of border</param>
    /// <param name="border_radius">corner radius of a border</param>
    /// <param name="border">color of border</param>
    /// <param name="url_background">resource name of the bullet image</param>
    public void DefineStyle(string tag, Font font, Color color, Color background,
                            int padding_top, int padding_bottom, int padding_left, int padding_right,
                            int margin_top, int margin_bottom, int margin_left, int margin_right,
                            int bordersize, int border_radius, Color border, string url_background)
    {
        // Every field is assigned, so the struct is fully set without going through
        // CreateDefaultStyle.
        RenderStyle stl;
        stl.FixedWidth = -1;
        stl.FixedHeight = -1;
        stl.TextFont = font;
        stl.ForeColor = color;
        stl.BackColor = background;
        stl.PaddingTop = padding_top;
        stl.PaddingBottom = padding_bottom;
        stl.PaddingLeft = padding_left;
        stl.PaddingRight = padding_right;
        stl.MarginTop = margin_top;
        stl.MarginBottom = margin_bottom;
        stl.MarginLeft = margin_left;
        stl.MarginRight = margin_right;
        stl.BorderWidth = bordersize;
        stl.CornerRadius = border_radius;
        stl.BorderColor = border;
        stl.ImageKey = url_background;

        // Dictionary.Add throws when the key exists. Because the constructor already made "B" and
        // "DIALOG", those two tags, and any tag defined twice, must go through SetStyle.
        _styleSheets.Add(tag.ToUpper(), stl);
    }

    /// <summary>
    /// Make Style.
    /// </summary>
    /// <remarks>Make Style with the indicated default value.</remarks>
    /// <returns>Style</returns>
    private RenderStyle CreateDefaultStyle()
    {
        RenderStyle stl;
        stl.FixedWidth = -1;
        stl.FixedHeight = -1;
        // Only the family name of the constructor's font is taken. The size is always 10 and the
        // style is Regular.
        stl.TextFont = new Font(_font.Name, 10, FontStyle.Regular);
        stl.ForeColor = SystemColors.ControlText;
        // Transparent background makes RenderText skip its background fill until a rule sets a
        // color.
        stl.BackColor = Color.Transparent;
        stl.PaddingTop = 0;
        stl.PaddingBottom = 0;
        stl.PaddingLeft = 0;
        stl.PaddingRight = 0;
        stl.MarginTop = 0;
        stl.MarginBottom = 0;
        stl.MarginLeft = 0;
        stl.MarginRight = 0;
        stl.BorderWidth = 0;
        stl.CornerRadius = 0;
        stl.BorderColor = Color.Black;
        stl.ImageKey = string.Empty;

        return stl;
    }

    /// <summary>
    /// Get the Style of the given tag.
    /// </summary>
    /// <param name="strTag">tag</param>
    /// <returns>Style, or an empty Style when the tag is unknown</returns>
    public RenderStyle GetStyle(string strTag)
    {
        // Uppercased to match the keys that SetStyle and DefineStyle store.
        strTag = strTag.ToUpper();

        if (_styleSheets.ContainsKey(strTag))
        {
            return _styleSheets[strTag];
        }

        // An unknown tag yields a zeroed struct: TextFont and ImageKey are null, colors are
        // Color.Empty and FixedWidth/FixedHeight are 0 rather than -1.
        return default(RenderStyle);
    }

    /// <summary>
    /// Apply the Style character string.
    /// </summary>
    /// <param name="strStyleSheet">Style format</param>
    /// <param name="stl">Style</param>
    public void ParseStyleRules(string strStyleSheet, ref RenderStyle stl)
    {
        string[] strStyles;
        string strCSS;
        string strValue;

        // Rules are separated by ';', and empty pieces such as a trailing ';' are dropped. For
        // example "color:#FF0000; padding:4" gives two rules.
        foreach (string strStyleSheet_loopVariable in strStyleSheet.Trim().Split(
            new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            // Only "name:value" pairs with exactly two parts are used. A value that itself
            // contains ':' gives three parts and the whole rule is ignored.
            strStyles = strStyleSheet_loopVariable.Trim().Split(
                new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            if (strStyles.Length == 2)
            {
                // Hyphens are removed and the name is lowercased, so "Margin-Top", "margin-top"
                // and "margintop" all become "margintop".
                strCSS = strStyles[0].Trim().Replace("-",
                    string.Empty).ToLower();

                // Names shorter than two characters are ignored.
                if (strCSS.Length >= 2)
                {
                    // Single quotes are stripped from the value, so "'Arial'" becomes "Arial".
                    strValue = strStyles[1].Trim().Replace("'",
                        string.Empty);

                    // An empty value leaves the style unchanged.
                    if (strValue.Length > 0)
                    {
                        if (strCSS == "paddingtop".ToLower())
                        {
                            // int.TryParse writes 0 when it fails, so a unit suffix clears the
                            // field. "padding-top: 5px" sets PaddingTop to 0, while "padding-top:
                            // 5" sets 5.
                            int.TryParse(strValue, out stl.PaddingTop);
                        }
                        else if (strCSS == "paddingright".ToLower())
                        {
                            int.TryParse(strValue, out stl.PaddingRight);
                        }
                        else if (strCSS == "paddingbottom".ToLower())
                        {
                            int.TryParse(strValue, out stl.PaddingBottom);
                        }
                        else if (strCSS == "paddingleft".ToLower())
                        {
                            int.TryParse(strValue, out stl.PaddingLeft);
                        }
                        else if (strCSS == "marginTop".ToLower())
                        {
                            int.TryParse(strValue, out stl.MarginTop);
                        }
                        else if (strCSS == "marginright".ToLower())
                        {
                            int.TryParse(strValue, out stl.MarginRight);
                        }
                        else if (strCSS == "marginbottom".ToLower())
                        {
                            int.TryParse(strValue, out stl.MarginBottom);
                        }
                        else if (strCSS == "marginleft".ToLower())
                        {
                            int.TryParse(strValue, out stl.MarginLeft);
                        }
                        else if (strCSS == "height")
                        {
                            // "height" and "width" fill FixedHeight and FixedWidth, using the same
                            // TryParse rule, so a bad value becomes 0.
                            int.TryParse(strValue, out stl.FixedHeight);
                        }
                        else if (strCSS == "width")
                        {
                            int.TryParse(strValue, out stl.FixedWidth);
                        }
                        else if (strCSS == "borderstyle".ToLower())
                        {
                            // The "border-style" value is read as an integer corner radius. For
                            // example "border-style: 6" gives CornerRadius 6.
                            int.TryParse(strValue, out stl.CornerRadius);
                        }
                        else if (strCSS == "color".ToLower())
                        {
                            // Color parsing is handed to AddStyleSetColor, which also handles
                            // "inherit" and "transparent".
                            AddStyleSetColor(strValue, ref stl.ForeColor);
                        }
                        else if (strCSS == "backgroundcolor".ToLower() ||
                            strCSS == "background".ToLower())
                        {
                            // "background-color" and "background" both set BackColor.
                            AddStyleSetColor(strValue, ref stl.BackColor);
                        }
                        else if (strCSS == "urlbackground".ToLower())
                        {
                            // Stores the resource name that RenderText later looks up for a bullet
                            // icon.
                            stl.ImageKey = strValue.Trim();
                        }
                        else if (strCSS == "textindent".ToLower())
                        {
                            // Only the value "inherit" has an effect here, and it sets BorderWidth
                            // to 0. Any other text-indent value is ignored.
                            if (strValue.Trim().ToLower() == "inherit")
                            {
                                stl.BorderWidth = 0;
                            }
                        }
                        else if (strCSS == "borderwidth".ToLower())
                        {
                            int.TryParse(strValue, out stl.BorderWidth);
                        }
                        else if (strCSS == "fontfamily")
                        {
                            // A new family keeps the current size and style. If no font exists
                            // yet, the new font is 10 point Regular.
                            stl.TextFont = stl.TextFont == null ?
                                new Font(strValue, 10, FontStyle.Regular) :
                                new Font(strValue, stl.TextFont.Size, stl.TextFont.Style);
                        }
                        else if (strCSS == "fontsize")
                        {
                            float fsize;

                            // A size that does not parse as a float leaves the font unchanged,
                            // unlike the integer fields, which drop to 0.
                            if (float.TryParse(strValue, out fsize))
                            {
                                stl.TextFont = stl.TextFont == null ?
                                    new Font(string.Empty, fsize, FontStyle.Regular) :
                                    new Font(stl.TextFont.Name, fsize, stl.TextFont.Style);
                            }
                        }
                        else if (strCSS == "fontstyle")
                        {
                            // Only "bold" gives Bold. Any other value, such as "italic", resets
                            // the style to Regular.
                            FontStyle _fstyle = strValue.Trim().ToLower() == "bold" ? FontStyle.Bold : FontStyle.Regular;
                            stl.TextFont = stl.TextFont == null ?
                                new Font(string.Empty, 10, _fstyle) :
                                new Font(stl.TextFont.Name, stl.TextFont.Size, _fstyle);
                        }
                        else if (strCSS == "font")
                        {
                            // Splits the shorthand on spaces but keeps a double-quoted group
                            // together as one token. For example "bold 12 Arial" gives three
                            // tokens.
                            string[] strValues = Regex.Matches(strValue.Replace("'", string.Empty),
                                "\"[^\"]*\"|'[^']*'|[^ ]+").Cast<Match>().Select(
                                m => m.Value).ToArray();

                            string strFontfamily = string.Empty,
                                _tmp;
                            // The size starts at 10 and the family starts empty. Each shorthand
                            // rebuilds the font from these starting values rather than from the
                            // current font.
                            int intOpt = 10,
                                _opt;
                            FontStyle _fstyle = FontStyle.Regular;
                            bool _underline = false,
                                _strikeout = false;

                            foreach (string _tmp_loopVariable in strValues)
                            {
                                _tmp = _tmp_loopVariable.Trim();
                                // Italic and bold replace each other, so the last of the two wins,
                                // while underline and strikeout are collected and added after the
                                // loop.
                                if (_tmp == "italic")
                                {
                                    _fstyle = FontStyle.Italic;
                                }
                                else if (_tmp == "underline")
                                {
                                    _underline = true;
                                }
                                else if (_tmp == "strikeout" ||
                                    _tmp == "line-through" ||
                                    _tmp == "through")
                                {
                                    _strikeout = true;
                                }
                                else if (_tmp == "bold")
                                {
                                    _fstyle = FontStyle.Bold;
                                }
                                else if (_tmp.Contains("'"))
                                {
                                    int.TryParse(_tmp.Replace("'",
                                        string.Empty).Trim(), out intOpt);
                                }
                                else if (int.TryParse(_tmp, out _opt))
                                {
                                    int.TryParse(_tmp, out intOpt);
                                }
                                else if (IsFontFamilyAvailable(_tmp.Trim()))
                                {
                                    strFontfamily = _tmp;
                                }
                            }

                            if (_underline)
                            {
                                _fstyle |= FontStyle.Underline;
                            }

                            if (_strikeout)
                            {
                                _fstyle |= FontStyle.Strikeout;
                            }

                            // Worked example: "font: italic underline 14 Arial" gives
                            // Italic|Underline at 14 points in Arial, provided Arial is installed.
                            stl.TextFont = new Font(strFontfamily,
                                (float)intOpt, _fstyle);
                        }
                        else if (strCSS == "padding" ||
                            strCSS == "border")
                        {
                            // Handles the box shorthands: "padding" writes the padding fields and
                            // "border" writes the margin fields.
                            strValue = strValue.Replace("'",
                                string.Empty);

                            int op1,
                                op2,
                                op3,
                                op4;

                            // A value wrapped in parentheses is unwrapped when the closing one
                            // lies more than four characters after the opening one. For example
                            // "(10 20)" becomes "10 20".
                            op1 = strValue.IndexOf('(');

                            if (op1 != -1)
                            {
                                op2 = strValue.IndexOf(')');

                                if (op2 > op1 + 4)
                                {
                                    strValue = strValue.Substring(op1 + 1,
                                        op2 - op1 - 1);
                                }
                            }

                            // The numbers are separated by spaces. Five or more numbers match no
                            // branch below and change nothing.
                            strStyles = strValue.Split(new char[] { ' ' },
                                StringSplitOptions.RemoveEmptyEntries);

                            // One number sets all four sides. For example "padding: 6" makes every
                            // padding 6.
                            if (strStyles.Length == 1)
                            {
                                op3 = 0;

                                int.TryParse(strStyles[0], out op3);
                                if (strCSS == "padding")
                                {
                                    stl.PaddingTop = op3;
                                    stl.PaddingRight = op3;
                                    stl.PaddingBottom = op3;
                                    stl.PaddingLeft = op3;
                                }
                                else if (strCSS == "border")
                                {
                                    stl.MarginTop = op3;
                                    stl.MarginRight = op3;
                                    stl.MarginBottom = op3;
                                    stl.MarginLeft = op3;
                                }
                            }
                            else if (strStyles.Length == 2)
                            {
                                op3 = 0;
                                op4 = 0;
                                int.TryParse(strStyles[0], out op3);
                                int.TryParse(strStyles[1], out op4);
                                if (strCSS == "padding")
                                {
                                    stl.PaddingTop = op3;
                                    stl.PaddingRight = op4;
                                    stl.PaddingBottom = op3;
                                    stl.PaddingLeft = op4;
                                }
                                else if (strCSS == "border")
                                {
                                    stl.MarginTop = op3;
                                    stl.MarginRight = op4;
                                    stl.MarginBottom = op3;
                                    stl.MarginLeft = op4;
                                }
                            }
                            else if (strStyles.Length == 3)
                            {
                                int op5 = 0;
                                op2 = 0;
                                op1 = 0;
                                int.TryParse(strStyles[0], out op5);
                                int.TryParse(strStyles[1], out op2);
                                int.TryParse(strStyles[2], out op1);
                                if (strCSS == "padding")
                                {
                                    stl.PaddingTop = op5;
                                    stl.PaddingRight = op2;
                                    stl.PaddingBottom = op1;
                                    stl.PaddingLeft = op2;
                                }
                                else if (strCSS == "border")
                                {
                                    stl.MarginTop = op5;
                                    stl.MarginRight = op2;
                                    stl.MarginBottom = op1;
                                    stl.MarginLeft = op2;
                                }
                            }
                            else if (strStyles.Length == 4)
                            {
                                int op;
                                int op5 = 0;
                                op2 = 0;
                                op1 = 0;
                                op = 0;
                                int.TryParse(strStyles[0], out op5);
                                int.TryParse(strStyles[1], out op2);
                                int.TryParse(strStyles[2], out op1);
                                int.TryParse(strStyles[3], out op);
                                if (strCSS == "padding")
                                {
                                    stl.PaddingTop = op5;
                                    stl.PaddingRight = op2;
                                    stl.PaddingBottom = op1;
                                    stl.PaddingLeft = op;
                                }
                                else if (strCSS == "border")
                                {
                                    stl.MarginTop = op5;
                                    stl.MarginRight = op2;
                                    stl.MarginBottom = op1;
                                    stl.MarginLeft = op;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Check whether the font family is installed.
    /// </summary>
    /// <param name="strFontfamily">Font</param>
    /// <returns>true:Permission false:Deny</returns>
    private bool IsFontFamilyAvailable(string strFontfamily)
    {
        bool isAvailable;
        try
        {
            // The FontFamily constructor throws ArgumentException for a name that is not
            // installed, and the catch turns that into false.
            using (FontFamily ff = new FontFamily(strFontfamily))
            {
                // A family counts as available when at least one of regular, bold or italic
                // exists. The FontFamily is disposed right after the check.
                isAvailable = ff.IsStyleAvailable(FontStyle.Regular) ||
                    ff.IsStyleAvailable(FontStyle.Bold) ||
                    ff.IsStyleAvailable(FontStyle.Italic);
            }
        }
        catch (ArgumentException)
        {
            isAvailable = false;
        }
        return isAvailable;
    }

    #endregion

    #region Classes


    /// <summary>
    /// Add a new class to the list of active classes.
    /// </summary>
    /// <param name="tag">class name</param>
    public void AddClass(string tag)
    {
        // Class names are stored lowercase, because ClassesMatch lowercases the names it compares.
        _activeClasses.Add(tag.ToLower());
    }


    /// <summary>
    /// Replace the list of active classes by the specified class.
    /// </summary>
    /// <param name="tag">class name</param>
    public void SetClass(string tag)
    {
        // Replaces every active class with this single lowercase name.
        _activeClasses.Clear();
        _activeClasses.Add(tag.ToLower());
    }

    /// <summary>
    /// Add an array of classes to the list of active classes.
    /// </summary>
    /// <param name="tags">class names</param>
    public void AddClasses(string[] tags)
    {
        // Both AddClasses overloads store the names as given, without lowercasing. ClassesMatch
        // compares lowercased names, so only names added here in lowercase can match.
        _activeClasses.AddRange(tags);
    }

    /// <summary>
    /// Add a list of classes to the list of active classes.
    /// </summary>
    /// <param name="tags">class names</param>
    public void AddClasses(List<string> tags)
    {
        _activeClasses.AddRange(tags);
    }

    /// <summary>
    /// Clear the list of current active classes.
    /// </summary>
    public void ClearClasses()
    {
        // With no active classes, any node that requires a class is skipped, and nodes that only
        // exclude classes render.
        _activeClasses.Clear();
    }
    #endregion

    #region "Create Border"


    /// <summary>
    /// Generate the border path data for the given border radius about the given rectangle.
    /// </summary>
    /// <param name="radius">radius</param>
    /// <param name="x">x</param>
    /// <param name="y">y</param>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    /// <returns>Path to the border.</returns>
    public GraphicsPath CreateRoundedRectPath(int radius, int x, int y, int width, int height)
    {
        // Each corner arc is drawn inside a square whose side is twice the radius.
        int _Diameter = radius * 2;
        GraphicsPath gp = new GraphicsPath();

        // The top edge runs between the two upper corners. Worked example: radius 5 with x 0, y 0,
        // width 100 and height 40 gives a line from (5,0) to (95,0).
        gp.AddLine((x + radius), y, (x + width - radius), y);
        // GDI+ measures angles clockwise from the positive x axis. The corners are added clockwise
        // starting top-right, 270 to 360. In the example the arc box is (90,0,10,10).
        gp.AddArc((x + width - (radius * 2)), y, _Diameter, _Diameter, 270, 90);
        // Bottom-right corner, 0 to 90 degrees. Each new arc is joined to the previous segment by
        // a straight line, which forms the right edge.
        gp.AddArc((x + width - (radius * 2)), y + height - (radius * 2), _Diameter, _Diameter, 0, 90);
        gp.AddArc(x, y + height - (radius * 2), _Diameter, _Diameter, 90, 90);
        // The top-left arc ends at (x + radius, y), where the top line began, so the outline
        // closes without a gap. Callers only build this path when the radius is above 0.
        gp.AddArc(x, y, _Diameter, _Diameter, 180, 90);

        return gp;
    }


    #endregion
    #region ClassesMatch


    /// <summary>
    /// Check the given XML node to see if it is an active node for rendering.
    /// The attribute holds comma separated class names; a class must be active,
    /// a class with a leading '!' must not be active.
    /// </summary>
    /// <param name="xmlNode">XML node</param>
    /// <returns>true - must render node</returns>
    public bool ClassesMatch(XmlNode xmlNode)
    {
        // A node without the "noactive" attribute always renders.
        if (xmlNode.Attributes["noactive"] != null)
        {
            // Entries are split on commas and not trimmed, so in "a, b" the second name is " b"
            // with its space kept.
            string[] values = xmlNode.Attributes["noactive"].Value.Split(
                new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int n = 0; n < values.Length; n++)
            {
                string val = values[n].ToLower();
                // RemoveEmptyEntries ensures each entry has at least one character, so reading the
                // first character is in range.
                bool not = val[0] == '!';

                if (not)
                {
                    // remove the exclude char
                    val = val.Substring(1);
                }

                // find the active item inside the list of nodes
                bool included = _activeClasses.Contains(val);

                // Every entry must pass. For example, with "a,!b" and active classes ["a"] the
                // node renders, but adding "b" to the active classes rejects it.
                if (not && included)
                {
                    return false;
                }
                else if (!not && !included)
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion
    #region RenderText
    /// <summary>
    /// Render the text of the node to the bitmap.
    /// Child elements are written inline, with line wrapping, and links are
    /// created as LinkLabel controls.
    /// </summary>
    /// <param name="xmlNode">XML node to process and write to the bitmap.</param>
    /// <param name="defaultTag">default tag to handle parent node.</param>
    public void RenderText(XmlNode xmlNode, string defaultTag)
    {
        // stl becomes the node's own style. stl1 keeps the dialog style, whose padding bounds the
        // usable width.
        RenderStyle stl = GetStyle("DIALOG");
        RenderStyle stl1 = GetStyle("DIALOG");
        RenderStyle linkStyle = default(RenderStyle);
        string _text;
        LinkLabel lnkColum1;
        Bitmap icon;
        bool hasIcon;
        int ibtem,
            iwidthRect,
            iheightRect,
            iwidth,
            iconGap;
        // A node rejected by ClassesMatch draws nothing and leaves the cursor where it was.
        if (!ClassesMatch(xmlNode))
        {
            return;
        }
        // The stripped text is used to measure the block height, and it is drawn directly only
        // when the node has no children.
        _text = StripTags(xmlNode.InnerXml);

        // The node's registered or default-tag style, plus any inline "style" attribute, replaces
        // the dialog style in stl.
        ApplyStyle(xmlNode, ref stl, defaultTag);

        // Space reserved on the right. Worked example: node PaddingRight 5, MarginRight 0 and
        // dialog PaddingRight 10 give 5+0+10+10 = 25.
        ibtem = stl.PaddingRight + stl.MarginRight + stl1.PaddingRight + 10;
        // Continuing the example with a width of 400, dialog PaddingLeft 10 and node PaddingLeft
        // 5: 400-10-0-5-25 gives a wrap width of 360.
        iwidth = _width - stl1.PaddingLeft
                - stl.MarginLeft - stl.PaddingLeft
                - ibtem;
        // Measures the wrapped text at that width. Its height, plus the node's vertical padding,
        // sets the height of the block.
        SizeF sizeF_Result = _dialogGraphic.MeasureString(_text, stl.TextFont, iwidth);

        iheightRect = stl.PaddingTop +
            (int)sizeF_Result.Height + stl.PaddingBottom;

        // The background box spans the dialog width minus dialog padding and node margins. In the
        // example it is 400-10-10 = 380.
        iwidthRect = _width
                    - stl1.PaddingLeft - stl1.PaddingRight
                    - stl.MarginLeft - stl.MarginRight;

        // A 1x1 bitmap fills the icon variable until a real icon is found. hasIcon decides whether
        // it is drawn.
        icon = new Bitmap(1, 1);
        hasIcon = false;
        iconGap = 5;

        if (stl.ImageKey.Length > 0)
        {
            // The icon is fetched by its ImageKey name. A name with no resource leaves hasIcon
            // false and the layout unchanged.
            icon = (Bitmap)ResourceStrings2.GetResourceManager().GetObject(stl.ImageKey);
            if (icon != null)
            {
                // The icon plus a 5 pixel gap is taken from the text width, and the text is
                // measured again at that narrower width.
                iwidth -= icon.Width + iconGap;
                sizeF_Result = _dialogGraphic.MeasureString(_text, stl.TextFont, iwidth,
                    StringFormat.GenericTypographic);
                int iheightText = stl.PaddingTop + (int)sizeF_Result.Height + stl.PaddingBottom;
                // The block height is the largest of the first measurement, the narrower
                // re-measurement and the icon height with padding.
                iheightRect = Math.Max(Math.Max(iheightRect, iheightText),
                    stl.PaddingTop + icon.Height + stl.PaddingBottom);
                hasIcon = true;
            }
        }

        // Margins move the cursor before the background is painted, so the box starts inside them.
        // CursorX keeps whatever value the previous call left.
        CursorX += stl.MarginLeft;
        CursorY += stl.MarginTop;

        // A background is painted only for a non-transparent BackColor. It is a rounded region
        // when CornerRadius is above 0, otherwise a plain rectangle.
        if (stl.BackColor != Color.Transparent)
        {
            if (stl.CornerRadius > 0)
            {
                _dialogGraphic.FillRegion(
                    new SolidBrush(stl.BackColor),
                    new Region(CreateRoundedRectPath(stl.CornerRadius,
                    CursorX,
                    CursorY,
                    iwidthRect,
                    iheightRect)));
            }
            else
                _dialogGraphic.FillRectangle(new SolidBrush(stl.BackColor),
                    new Rectangle(CursorX, CursorY, iwidthRect, iheightRect));
        }

        // Padding and the shared Indent (set to 7 by RenderBullet and cleared only by Reset) push
        // the text start to the right.
        CursorX += stl.PaddingLeft;
        CursorX += Indent;

        // Draw bullet, if it exists.
        int iIndent = 0;
        if (hasIcon)
        {
            // The icon is centred vertically in the block. For example, a block of 30 with an icon
            // of 20 puts the icon 5 pixels below the top.
            _dialogGraphic.DrawImage(icon, CursorX,
                CursorY + (iheightRect - icon.Height) / 2, icon.Width, icon.Height);
            CursorX += icon.Width + iconGap;
            // When the icon is taller than the text, iIndent lowers the text to centre it on the
            // icon. For example, an icon of 20 and text of 12 give 4.
            if (icon.Height > sizeF_Result.Height)
            {
                iIndent = Convert.ToInt32((icon.Height - sizeF_Result.Height) / 2f);
            }
        }

        // preX is the left edge that wrapped lines return to. iTop is the block top, from which
        // the final CursorY is computed.
        int preX = CursorX,
            iTop = CursorY;
        // Text inside an element is itself a child node, so this branch runs whenever the node has
        // any content. The else branch handles only empty elements.
        if (xmlNode.HasChildNodes)
        {
            SizeF sz = _dialogGraphic.MeasureString("LPX1x" + Environment.NewLine,
                stl.TextFont, int.MaxValue, StringFormat.GenericTypographic);

            _dialogGraphic.MeasureString("LPX1x", stl.TextFont,
                int.MaxValue, StringFormat.GenericTypographic);
            // firstin marks the start of a line and suppresses the space that is otherwise put
            // before each child's text.
            bool firstin = true;
            // The line advance is the measured height of a sample line including its newline,
            // rounded up.
            int flintNextH = Convert.ToInt32(Math.Ceiling((double)sz.Height));
            string text = string.Empty;
            int pint = 0;
            FontStyle fontstyle = FontStyle.Regular;
            CursorY += stl.PaddingTop + iIndent;

            // The child nodes are processed and written to the output bitmap.
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                // Names are uppercased before matching. A plain text child has the name "#text",
                // which falls to the default case and is drawn in the regular font.
                string styleName = childNode.LocalName.ToUpper().Trim();

                switch (styleName)
                {
                    // This element is a forced line break: the cursor returns to preX, drops one
                    // line and starts a fresh line.
                    case "__L_L_V__":
                        CursorX = preX;
                        CursorY += flintNextH;
                        firstin = true;
                        break;
                    default:
                        fontstyle = FontStyle.Regular;
                        bool isusable_style = false;

                        // These element names switch the child's font to bold, and the name below
                        // switches it to underline.
                        if (styleName == "__L_L_" || styleName == "__LPSZDR___")
                        {
                            fontstyle |= FontStyle.Bold;
                            isusable_style = true;
                        }

                        if (styleName == "ll_l_ive_" || styleName == "ll_l_ph_")
                        {
                            fontstyle |= FontStyle.Italic;
                            isusable_style = true;
                        }

                        if (styleName == "__L_L_KPS_PJ_")
                        {
                            fontstyle |= FontStyle.Underline;
                            isusable_style = true;
                        }

                        // Any other name draws in the regular style, measured with the typographic
                        // format rather than the default one.
                        if (!isusable_style)
                        {
                            fontstyle = FontStyle.Regular;
                        }

                        Font font;
                        if (styleName == "__p_21_V__")
                        {
                            font = new Font(stl.TextFont.FontFamily,
                                stl.TextFont.Size * 0.6f, fontstyle);
                            isusable_style = true;
                        }
                        else
                        {
                            // A copy of the node's font with only the style changed.
                            font = new Font(stl.TextFont, fontstyle);
                        }

                        // Children after the first on a line get a leading space, so adjacent
                        // pieces do not run together.
                        text = firstin ? string.Empty : " ";
                        text += childNode.InnerText.Trim();

                        if (styleName == "L_valK_aPlp")
                        {
                            if (linkStyle.TextFont == null)
                            {
                                ApplyStyle(childNode, ref linkStyle, "L_valK_aPlp");
                            }

                            text = text.Trim();
                            sz = _dialogGraphic.MeasureString(text, font);
                            lnkColum1 = new LinkLabel();
                            lnkColum1.Padding = new Padding(0);
                            lnkColum1.Margin = new Padding(0);
                            lnkColum1.BackColor = Color.Transparent;
                            lnkColum1.AutoSize = false;
                            lnkColum1.Size = new Size(Convert.ToInt32(sz.Width) + 10, flintNextH + 2);
                            lnkColum1.Visible = true;
                            lnkColum1.Font = font;

                            lnkColum1.LinkColor = linkStyle.ForeColor;

                            lnkColum1.Text = text;

                            if (childNode.Attributes["href"] != null)
                            {
                                lnkColum1.Click += (sender, e) =>
                                {
                                    if (LinkClicked != null)
                                    {
                                        LinkClicked(childNode.Attributes["href"].Value);
                                    }
                                };
                            }

                            if ((CursorX + lnkColum1.Width) >= (_width - ibtem))
                            {
                                CursorX = preX;
                                CursorY += flintNextH;

                                lnkColum1.Location = new Point(CursorX, CursorY - 1);
                            }
                            else
                            {
                                lnkColum1.Location = new Point(CursorX + 3, CursorY - 1);
                            }
                            firstin = false;

                            if (LinkCreated != null)
                            {
                                LinkCreated.Invoke(lnkColum1);
                            }
                            CursorX += Convert.ToInt32(sz.Width);
                        }
                        else
                        {
                            // Measured with no width limit, so the result is the width of the
                            // child's text on a single line.
                            sz = _dialogGraphic.MeasureString(text, font, int.MaxValue,
                                isusable_style ? StringFormat.GenericDefault : StringFormat.GenericTypographic);

                            // Wrap lines when needed.
                            if ((CursorX + sz.Width) < (_width - ibtem))
                            {
                                _dialogGraphic.DrawString(text, font,
                                                         new SolidBrush(stl.ForeColor),
                                                         new RectangleF(CursorX, CursorY + pint,
                                                         iwidth, iheightRect));
                                CursorX += Convert.ToInt32(sz.Width);
                            }
                            else
                            {
                                // Splits on single spaces. A word that would cross the right limit
                                // moves to preX on the next line and loses its leading space.
                                string[] splittext = text.Split(' ');
                                for (int loopcnt = 0; loopcnt < splittext.Length; loopcnt++)
                                {
                                    text = firstin ? splittext[loopcnt] : " " + splittext[loopcnt];
                                    sz = _dialogGraphic.MeasureString(text, font, int.MaxValue,
                                    isusable_style ? StringFormat.GenericDefault : StringFormat.GenericTypographic);

                                    // The wrap test uses the width that was measured with the
                                    // leading space, before the space is dropped.
                                    if ((CursorX + sz.Width) >= (_width - ibtem))
                                    {
                                        CursorX = preX;
                                        CursorY += flintNextH;
                                        firstin = true;
                                        text = splittext[loopcnt];
                                    }
                                    else
                                    {
                                        firstin = false;
                                    }

                                    // A single word wider than the whole line is still drawn on
                                    // its own line. The drawing rectangle is iwidth wide from the
                                    // current cursor.
                                    _dialogGraphic.DrawString(text, font,
                                                             new SolidBrush(stl.ForeColor),
                                                             new RectangleF(CursorX, CursorY + pint,
                                                             iwidth, iheightRect));
                                    // The cursor advances by the measured width, so the next word
                                    // or child starts right after it.
                                    CursorX += Convert.ToInt32(sz.Width);
                                }
                            }
                            // After any drawn piece the line is no longer fresh, so the next child
                            // gets a leading space.
                            firstin = false;
                        }
                        break;
                }
            }
        }
        else
        {
            // An empty element draws the stripped text wrapped at iwidth, lowered by the top
            // padding and the icon offset.
            _dialogGraphic.DrawString(_text, stl.TextFont,
                new SolidBrush(stl.ForeColor),
                new RectangleF(CursorX, CursorY + stl.PaddingTop + iIndent,
                    iwidth, iheightRect));
        }

        // The next block starts below this one, however many lines were wrapped inside it. CursorX
        // is left at the end of the last drawn text.
        CursorY = iTop + iheightRect + stl.MarginBottom;
    }
    #endregion

    #region RenderImage
    /// <summary>
    /// Read the Image from the resources, put it with its padding into a new bitmap
    /// and write it in the output image, optionally with a rounded border.
    /// </summary>
    /// <param name="xmlNode">XML node</param>
    /// <param name="defaultTag">default tag to handle parent node.</param>
    public void RenderImage(XmlNode xmlNode, string defaultTag)
    {
        // stl1 stays all zeros, with a null font, when neither the node's style attribute nor the
        // default tag names a registered style.
        RenderStyle stl1 = default(RenderStyle);
        Bitmap bitmap1,
            bitmap2;
        Graphics _graphicTemp;
        // The dialog style supplies the outer margin and padding used for left and right
        // alignment.
        RenderStyle stl = GetStyle("DIALOG");
        if (!ClassesMatch(xmlNode))
        {
            return;
        }
        ApplyStyle(xmlNode, ref stl1, defaultTag);

        // Without a "src" attribute, or with a name that finds no resource, nothing is drawn and
        // the cursor is unchanged.
        if (xmlNode.Attributes["src"] != null)
        {
            bitmap2 = (Bitmap)ResourceStrings2.GetResourceManager().GetObject(xmlNode.Attributes["src"].Value);
            if (bitmap2 != null)
            {
                // The image is copied into a larger bitmap that holds its padding. For example,
                // 32x32 with padding 4 on every side gives 40x40.
                var dstiamgeWidth = bitmap2.Width + stl1.PaddingLeft + stl1.PaddingRight;
                var dstiamgeHeight = bitmap2.Height + stl1.PaddingTop + stl1.PaddingBottom;
                bitmap1 = new Bitmap(dstiamgeWidth, dstiamgeHeight);
                using (Graphics graphic_temp = Graphics.FromImage(bitmap1))
                {
                    // The padding area is cleared to the node's background color before the image
                    // is drawn at the padding offset.
                    graphic_temp.Clear(stl1.BackColor);
                    graphic_temp.DrawImage(bitmap2, stl1.PaddingLeft, stl1.PaddingTop, bitmap2.Width, bitmap2.Height);
                }
                if (xmlNode.Attributes["align"] != null)
                {

                    // Left alignment puts the image at the dialog margin, dialog padding and node
                    // margin, wherever the cursor was before.
                    if (xmlNode.Attributes["align"].Value.ToLower() == "left")
                    {

                        CursorX = stl.MarginLeft + stl.PaddingLeft + stl1.MarginLeft;
                    }
                    else if (xmlNode.Attributes["align"].Value.ToLower() == "right")
                    {


                        // Right alignment subtracts the source image width, not the padded width,
                        // from the right-hand edge.
                        CursorX = _width - stl.MarginRight - stl.PaddingRight - bitmap2.Width - stl1.MarginRight;

                    }
                    else if (xmlNode.Attributes["align"].Value.ToLower() == "center")
                    {

                        // Centre alignment halves both widths. For example, a width of 400 and an
                        // image 50 wide give x = 175. Any other align value leaves the cursor
                        // unchanged.
                        CursorX = _width / 2 - bitmap2.Width / 2;
                    }
                }
                else
                {
                    // Without alignment the image follows the previous one on the same row, after
                    // its own left margin.
                    CursorX += stl1.MarginLeft;
                }

                if (stl1.CornerRadius > 0)
                {
                    // For rounded corners a copy is cleared to the dialog background and the
                    // padded image is painted into the rounded path as a texture, so the corners
                    // show the dialog color.
                    Bitmap bitmap3 = new Bitmap(bitmap1);
                    _graphicTemp = Graphics.FromImage(bitmap3);
                    try
                    {
                        _graphicTemp.Clear(stl.BackColor);
                        _graphicTemp.SmoothingMode = SmoothingMode.AntiAlias;
                        GraphicsPath gp_;
                        Brush brush1 = new TextureBrush(bitmap1);
                        // The path is two pixels smaller than the bitmap so the outline drawn on
                        // it stays inside the bitmap.
                        gp_ = CreateRoundedRectPath(stl1.CornerRadius, 0, 0, bitmap1.Width - 2, bitmap1.Height - 2);
                        _graphicTemp.FillPath(brush1, gp_);
                        if (stl1.BorderWidth > 0)
                        {
                            _graphicTemp.DrawPath(new Pen(stl1.BorderColor), gp_);
                        }
                    }
                    finally
                    {
                        if (_graphicTemp != null)
                        {
                            ((IDisposable)_graphicTemp).Dispose();
                        }
                    }
                    _dialogGraphic.DrawImage(bitmap3, CursorX, CursorY + stl1.MarginTop, bitmap1.Width, bitmap1.Height);
                    // From here bitmap1 is the rounded version, and its size sets the cursor
                    // advance and the row height below.
                    bitmap1 = bitmap3;
                }
                else if (stl1.BorderWidth > 0)
                {
                    // Without rounding, a positive BorderWidth draws a one pixel rectangle in
                    // BorderColor at the image position.
                    _dialogGraphic.DrawRectangle(new Pen(stl1.BorderColor), CursorX, CursorY + stl1.MarginTop, bitmap1.Width, bitmap1.Height);
                }

                _dialogGraphic.DrawImage(bitmap1, CursorX, CursorY + stl1.MarginTop, bitmap1.Width, bitmap1.Height);

                // Images sit side by side: CursorX moves past the image and its right margin, and
                // CursorY is not changed.
                CursorX = CursorX + (bitmap1.Width + stl1.MarginRight);

                // The tallest image in the row, margins included, is kept. GetRequiredHeight adds
                // it to CursorY, and only Reset clears it.
                ImageRowHeight = Math.Max(ImageRowHeight, stl1.MarginTop + bitmap1.Height + stl1.MarginBottom);

            }
        }
    }
    #endregion
    #region RenderBullet
    /// <summary>
    /// Draw a bullet point followed by the text of the node.
    /// </summary>
    /// <param name="xmlNode">XML node</param>
    /// <param name="defaultTag">default tag to handle parent node.</param>
    public void RenderBullet(XmlNode xmlNode, string defaultTag)
    {
        RenderStyle stl1 = default(RenderStyle);
        RenderStyle stl = GetStyle("DIALOG");
        // A rejected node draws no bullet, and the cursor and Indent stay as they were.
        if (!ClassesMatch(xmlNode))
        {
            return;
        }

        ApplyStyle(xmlNode, ref stl1, defaultTag);

        // The bullet always starts a line at the dialog padding plus the node margin, whatever
        // CursorX was before.
        CursorX = stl.PaddingLeft + stl1.MarginLeft;
        int iWidth = _width - stl.PaddingLeft - stl.PaddingRight - stl1.MarginLeft - stl1.MarginRight;
        // Measures one bullet line in the node's font, only to centre the dot vertically.
        SizeF sizeF = _dialogGraphic.MeasureString("● ", stl1.TextFont, iWidth);

        _dialogGraphic.SmoothingMode = SmoothingMode.AntiAlias;
        // The dot is a 4x4 circle. For example, a line height of 16 puts its top at CursorY + 5.
        _dialogGraphic.FillEllipse(new SolidBrush(stl1.ForeColor), (float)CursorX, CursorY + (sizeF.Height - 4f) / 2f - 1f, 4f, 4f);

        // Offset text from the bullet
        Indent = 7;

        // RenderText continues from this CursorX and adds margin, padding and the Indent of 7, so
        // the text starts to the right of the dot.
        RenderText(xmlNode, defaultTag);
    }
    #endregion

    #region ApplyStyle
    /// <summary>
    /// Get the style for the current XML node.
    /// </summary>
    /// <param name="xmlNode">current XML node</param>
    /// <param name="stl">style to update for this node</param>
    /// <param name="defaultTag">default tag to handle parent node.</param>
    public void ApplyStyle(XmlNode xmlNode, ref RenderStyle stl, string defaultTag)
    {
        // A "kalpmappmh" attribute names the style tag. If it names an unknown tag, the style
        // stays as passed in and the default tag is not tried.
        if (xmlNode.Attributes["kalpmappmh"] != null)
        {
            if (_styleSheets.ContainsKey(xmlNode.Attributes["kalpmappmh"].Value.ToUpper()))
            {
                stl = GetStyle(xmlNode.Attributes["kalpmappmh"].Value);
            }
        }
        else if (defaultTag.Length > 0 && _styleSheets.ContainsKey(defaultTag.ToUpper()))
        {
            // Without that attribute the default tag's style is used, when it is registered and
            // not empty.
            stl = GetStyle(defaultTag);
        }

        // Inline rules are applied last, on top of whichever style was chosen, so they override
        // it.
        if (xmlNode.Attributes["style"] != null)
        {
            ParseStyleRules(xmlNode.Attributes["style"].Value, ref stl);
        }
    }

    /// <summary>
    /// Update the current style with the given color.
    /// The color is an RGB HTML format color.
    /// </summary>
    /// <param name="color">color</param>
    /// <param name="colorRef">color reference</param>
    private void AddStyleSetColor(string color, ref Color colorRef)
    {
        // The dialog background is used for "inherit" and "transparent".
        RenderStyle stl = GetStyle("DIALOG");

        // Spaces are removed from the value, so "# FF 00 00" becomes "#FF0000".
        color = color.Trim().Replace(" ", string.Empty);

        // Values shorter than three characters leave the color unchanged.
        if (color.Length < 3)
        {
            return;
        }

        // "inherit" and "transparent" both copy the dialog background rather than setting a
        // transparent color.
        if (color == "inherit" || color == "transparent")
        {
            colorRef = stl.BackColor;
            return;
        }

        // ColorTranslator.FromHtml reads "#RRGGBB" values and HTML color names. For example
        // "#FF0000" gives red.
        colorRef = ColorTranslator.FromHtml(color);
    }

    #endregion
    #region StripTags
    /// <summary>
    /// Remove tags from the text in the node and convert the characters specific to Html.
    /// </summary>
    /// <param name="str">string</param>
    /// <returns>string</returns>
    private string StripTags(string str)
    {
        // Newlines and every tag become spaces first. "&nbsp;" is turned into a line break before
        // HtmlDecode runs, so it never becomes a non-breaking space. For example "a<b>c</b>" gives
        // "a c ".
        return System.Net.WebUtility.HtmlDecode(Regex.Replace(
            str.Replace('\n', ' ').Replace('\r', ' '), "<[^>]*>", " ")
            .Replace("&nbsp;", Environment.NewLine).Replace("<br>", Environment.NewLine))
            .Replace("<br/>", string.Empty);
    }
    #endregion
    #region GetRequiredHeight
    /// <summary>Calculate height of the image.</summary>
    /// <returns>height of the bitmap.</returns>
    public int GetRequiredHeight()
    {
        RenderStyle stl1 = GetStyle("DIALOG");
        // The larger of the content bottom and a minimum height. For example, CursorY 100,
        // ImageRowHeight 0 and paddings of 5 give max(105, 27) = 105.
        return Math.Max(CursorY + ImageRowHeight + stl1.PaddingBottom,
          stl1.PaddingTop + 15 + stl1.PaddingBottom + 2);
    }
    #endregion

    #region GetBitmap
    /// <summary>
    /// Return the bitmap of this renderer.
    /// </summary>
    /// <returns>bitmap</returns>
    public Bitmap GetBitmap()
    {
        // Returns the renderer's own bitmap, so later render calls or a Reset keep drawing into
        // the same image.
        return _dialogBitmap;
    }
    #endregion
    #region ToHexColor
    /// <summary>
    /// Converts from Color to an HTML based RGB string.
    /// </summary>
    /// <param name="color">color</param>
    /// <returns>HTML color</returns>
    public string ToHexColor(Color color)
    {
        // Alpha is dropped, and each channel is two uppercase hex digits. For example (255,128,0)
        // gives "#FF8000".
        return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }
    #endregion
}
