/*
 * Declares the dialog icon kinds, layout direction, side position, form input kinds and chart
 * kinds. SwalWrapper maps each SwalType to the lowercase icon name that a dialog script uses.
 */
namespace BraroVo.Helper;

public enum SwalType
{
    Warning,
    Error,
    Success,
    Info,
    Question,
}

public enum Direction
{
    Horizontal,
    Vertical,
}

public enum Position
{
    Top,
    Right,
    Left,
    Bottom,
}

public enum HtmlInputType
{
    Text,
    Email,
    Password,
    Number,
    Tel,
    Range,
    TextArea,
    Select,
    Radio,
    Checkbox,
    File,
    Url,
    Year,
    DateTime,
    Date,
    Month,
    Week,
    Time,
    NumberText,
    DecimalText,
}

public enum ChartType
{
    Bar,
    Line,
    Pie,
    Area,
}
