/*
 * Checks small helpers: number formatting, the mapping from resource names to folders, the INI
 * parser, and a Thrift table's binary round trip. Each fact builds its own inputs.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Common.Config.Table;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Transport.Client;
using Xunit;

public class HelperTests
{
    [Fact]
    public void NumbersShowWithCommaKAndM()
    {
        Assert.Equal("999", Function.GetNumShowStr(999));
        // 1234 gets a comma, while 12345 becomes 12.3K and 12345678 becomes 12.3M, with one
        // decimal each.
        Assert.Equal("1,234", Function.GetNumShowStr(1234));
        Assert.Equal("12.3K", Function.GetNumShowStr(12345));
        Assert.Equal("12.3M", Function.GetNumShowStr(12345678));
    }

    [Fact]
    public void ResourceNamesMapToTheirFolders()
    {
        Assert.Equal(EAssetType.UI, FilePath.GetAssetType("Login_UIPKG"));
        // A name without a known suffix gives EAssetType.Max.
        Assert.Equal(EAssetType.Max, FilePath.GetAssetType("nosuffix"));
        Assert.Equal("ResUI/UIPKG/MainUI_uipkg", FilePath.GetResourcePath("MainUI_uipkg"));
        Assert.Equal("ResEffect/EffectPKG/eff_ui_HudText_effectpkg", FilePath.GetResourcePath("eff_ui_HudText_effectpkg"));
        Assert.Equal("ResTxt/HeroConfig_txtpkg", FilePath.GetResourcePath("HeroConfig_txtpkg"));
        // An unknown name still gets a path, just "/" in front of it.
        Assert.Equal("/unknown", FilePath.GetResourcePath("unknown"));
        // On Android the installed assets lie inside the package.
        Assert.Equal("jar:file://" + UnityEngine.Application.dataPath + "!/assets/UI/", FilePath.GetInstallPath(EAssetType.UI));
    }

    [Fact]
    public void IniReaderReadsSectionsSkipsCommentsAndTrimsLines()
    {
        IniReader ini = new IniReader();
        // A key before any section is dropped, and a line starting with ";" after trimming is a
        // comment. "  level = 7" is trimmed to "level = 7", so its key keeps a trailing space.
        // Section names ignore case, a value splits at the first "=", and the first of two equal
        // keys wins. A bare \n ends a line as well as \r\n.
        ini.Parse("orphan=1\r\n[Main]\r\n  ; key=v\r\n  level = 7\r\nname=a=b\r\nname=second\r\n[Other]\r\nratio=0.5\n");
        Assert.Equal(0, ini.GetInt("main", "orphan", 0));
        Assert.Equal("x", ini.GetString("main", "; key", "x"));
        Assert.Equal(7, ini.GetInt("main", "level ", 0));
        Assert.Equal("a=b", ini.GetString("MAIN", "name", ""));
        Assert.Equal(0.5f, ini.GetFloat("other", "ratio", 0f));
    }

    [Fact]
    public void SkillTableRoundTripsThroughBinaryProtocolAndSkipsUnknownFields()
    {
        var table = new SkillBaseConfigTable();
        table.SkillBaseConfigMap = new Dictionary<int, SkillBaseConfig> { { 3, new SkillBaseConfig() }, { 9, new SkillBaseConfig() } };
        var stream = new MemoryStream();
        // The transport has only an output stream, the MemoryStream being written.
        using (var transport = new TStreamTransport(null, stream, null))
        {
            var proto = new TBinaryProtocol(transport);
            table.WriteAsync(proto, CancellationToken.None).Wait();
            transport.FlushAsync(CancellationToken.None).Wait();
        }
        byte[] written = stream.ToArray();

        var read = new SkillBaseConfigTable();
        var input = new MemoryStream();
        // field 5 (i32) = 42, then the table's own fields
        input.Write(new byte[] { (byte)TType.I32, 0, 5, 0, 0, 0, 42 });
        input.Write(written);
        input.Position = 0;
        using (var transport = new TStreamTransport(input, null, null))
        {
            read.ReadAsync(new TBinaryProtocol(transport), CancellationToken.None).Wait();
        }
        // Both keys come back after the unknown field, in the order 3, 9.
        Assert.Equal(new[] { 3, 9 }, new List<int>(read.SkillBaseConfigMap.Keys));
    }
}
