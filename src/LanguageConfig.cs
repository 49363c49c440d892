/// <summary>
/// One row of the LanguageConfig table: a key and its text per Language.Type (1 simplified
/// Chinese, 2 traditional Chinese, 3 English).
/// </summary>
public class LanguageConfig
{
    public string Key;
    public string Text1;
    public string Text2;
    public string Text3;
}
