using Umeng;
using Xunit;

// The JSON reader bundled with the Umeng SDK, through the game's own Umeng.JSON / Umeng.JSONObject.
public class UmengJsonTests
{
    const string Text =
        "{ \"name\": \"勇者 \\\"A\\\"\", \"level\": 12, \"rate\": -0.5e1, \"vip\": true, \"none\": null,\n" +
        "  \"hero\": { \"id\": 7, \"skills\": [101, 102, { \"buff\": \"x\\\\y\\n\" }] }, \"empty\": [] }";

    [Fact]
    public void ParsesReadsAndWritesBack()
    {
        JSONNode root = JSON.Parse(Text);
        AssertContent(root);

        // ToString writes JSON text that parses again into the same content.
        JSONNode again = JSON.Parse(root.ToString());
        AssertContent(again);
        Assert.Equal(root.ToString(), again.ToString());
    }

    static void AssertContent(JSONNode root)
    {
        Assert.IsType<JSONObject>(root);
        Assert.Equal(7, root.Count);
        Assert.Equal("勇者 \"A\"", root["name"].Value);
        Assert.Equal(12, root["level"].AsInt);
        Assert.Equal(-5.0, root["rate"].AsDouble);
        Assert.True(root["vip"].AsBool);
        Assert.True(root["none"] == null);

        JSONNode hero = root["hero"];
        Assert.True(hero.IsObject);
        Assert.Equal(7, hero["id"].AsInt);
        JSONNode skills = hero["skills"];
        Assert.Equal(JSONNodeType.Array, skills.Tag);
        Assert.Equal(3, skills.Count);
        Assert.Equal(102, skills[1].AsInt);
        Assert.Equal("x\\y\n", skills[2]["buff"].Value);
        Assert.Null(skills[3]);
        Assert.Equal(0, root["empty"].Count);

        // By index, a JSONObject gives its entries in insertion order.
        Assert.Equal("12", root[1].Value);

        // A missing key reads as null and "" (never a real null reference), and adds nothing.
        JSONNode missing = root["missing"];
        Assert.NotNull((object)missing);
        Assert.True(missing == null);
        Assert.Equal("", missing.Value);
        Assert.Equal(0, missing.AsInt);
        Assert.Equal(7, root.Count);
    }

    [Fact]
    public void RejectsMalformedText()
    {
        Assert.Throws<System.FormatException>(() => JSON.Parse("{\"a\": 1,}"));
        Assert.Throws<System.FormatException>(() => JSON.Parse("[1 2]"));
    }
}
