namespace ZalvaTra.Models.Consts;

/// <summary>Glyphs of the Material Design Icons font, which the MaterialFontFamily resource names.</summary>
public static class IconFont
{
    public const string Update = "\U000F06B0";
    public const string Plus = "\U000F0415";
    public const string Settings = "\U000F0493";
}
