/*
 * Runs the built FInfo.exe as a separate process on files written into a temporary folder, and
 * checks substrings of what it prints to standard output. xunit makes a new instance for each
 * test, so the constructor creates a folder and Dispose removes it again. Start runs any program
 * with its output captured. FInfo adds the executable's path and defaults the working directory to
 * the test folder, so tests can pass bare file names. MakeFile returns the full path so tests can
 * compare it with paths that FInfo prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Starts the built FInfo.exe under mono, as a user does, on files made in a
// new folder whose name fits 8.3, and reads what it prints.
public class FInfoTests : IDisposable
{
    // xunit shadow-copies assemblies: FInfo.exe is found from the base folder
    static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// Two letters plus six hex digits of a fresh GUID make eight characters, so each instance gets
    /// its own folder, and only the file part of a short name is shortened.
    /// </summary>
    readonly string TestDir = Path.Combine(Path.GetTempPath(), "FI" + Guid.NewGuid().ToString("N").Substring(0, 6));

    public FInfoTests()
    {
        Directory.CreateDirectory(TestDir);
    }

    public void Dispose()
    {
        // Recursive, because every test leaves its files inside the folder.
        Directory.Delete(TestDir, true);
    }

    static string Start(string sProgram, string sArgs, string sWorkDir)
    {
        ProcessStartInfo StartInfo = new ProcessStartInfo(sProgram, sArgs);
        StartInfo.WorkingDirectory = sWorkDir;
        StartInfo.UseShellExecute = false;
        StartInfo.RedirectStandardOutput = true;
        using (Process Proc = Process.Start(StartInfo))
        {
            // All output is read before waiting, so the child cannot block on a full output pipe
            // while this process waits for it to exit.
            string sOutput = Proc.StandardOutput.ReadToEnd();
            Proc.WaitForExit();
            return sOutput;
        }
    }

    string FInfo(string sArgs, string sWorkDir = null)
    {
        // The path is quoted so a base folder containing spaces stays one argument; a null working
        // directory falls back to TestDir.
        return Start("mono", "\"" + Path.Combine(BaseDir, "FInfo.exe") + "\" " + sArgs, sWorkDir ?? TestDir);
    }

    string MakeFile(string sName, string sContent)
    {
        string sPath = Path.Combine(TestDir, sName);
        File.WriteAllText(sPath, sContent);
        return sPath;
    }

    [Theory]
    [InlineData("")]
    [InlineData("/?")]
    [InlineData("--HELP")]
    [InlineData("one.txt two.txt")]
    public void HelpPrintsUsage(string sArgs)
    {
        string sOutput = FInfo(sArgs);
        // No arguments, a help switch, or two file names must all print only the usage text and no
        // report.
        Assert.Contains("Usage:\n  FINFO [/t][/c][/e][/a] <Filename>", sOutput);
        Assert.DoesNotContain("Filename:", sOutput);
    }

    [Fact]
    public void MissingFileIsNotFound()
    {
        // Equal, not Contains: a missing file must print this one line and nothing else.
        Assert.Equal("File \"nothere.txt\" not found!\n", FInfo("nothere.txt"));
    }

    [Fact]
    public void BasicInformation()
    {
        string sPath = MakeFile("LongFileName.txt", "hello\n");
        string sOutput = FInfo("LongFileName.txt");
        Assert.Contains("Filename:   " + sPath + "\n", sOutput);
        Assert.Contains("Short name: " + TestDir + "/LONGFI~1.TXT\n", sOutput);
        // "hello\n" is 6 bytes: 6 / 1024 ≈ 0.0059 rounds to 0.01 KB, and 6 / 1048576 shows as 0.00
        // MB.
        Assert.Contains("File size:  6 Byte (0.01 KB / 0.00 MB)\n", sOutput);
        Assert.Contains("Attributes: ContentIndexed\n", sOutput);
        Assert.Contains("File type:  TXT File\n", sOutput);
        // The output of id ends in a newline, so this also checks that the line ends right after
        // the numeric user id.
        Assert.Contains("Owner SID:  S-1-22-1-" + Start("id", "-u", TestDir), sOutput);
        Assert.Contains("Owner Name: Unix User\\" + Start("id", "-un", TestDir), sOutput);
        Assert.DoesNotContain("File times:", sOutput);
        Assert.DoesNotContain("Hash values:", sOutput);
    }

    [Fact]
    public void TimesShowTheSetTimes()
    {
        DateTime Modified = new DateTime(2001, 2, 3, 4, 5, 6, DateTimeKind.Utc);
        File.SetLastWriteTimeUtc(MakeFile("notes.txt", "x"), Modified);
        string sOutput = FInfo("/t notes.txt");
        // The expected text uses DateTime's default formatting in this process, so it matches only
        // while FInfo uses the same culture and time zone.
        Assert.Contains("File times:\n  Modified: " + Modified.ToLocalTime() + " (" + Modified + " UTC)\n  Accessed: ", sOutput);
        Assert.Contains("\n  Created:  ", sOutput);
    }

    [Fact]
    public void HashesOfKnownInput()
    {
        MakeFile("abc.txt", "abc");
        // Each digest must be uppercase hex, with one line per algorithm in exactly this order.
        Assert.Contains("Hash values:\n"
            + "  CRC-32:    352441C2\n"
            + "  MD5:       900150983CD24FB0D6963F7D28E17F72\n"
            + "  RipeMD160: 8EB208F7E05D987A9B044A8E98C6B087F15A0BFC\n"
            + "  SHA1:      A9993E364706816ABA3E25717850C26C9CD0D89D\n"
            + "  SHA256:    BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD\n"
            + "  SHA384:    CB00753F45A35E8BB5A03D699AC65007272C32AB0EDED1631A8B605A43FF5BED8086072BA1E7CC2358BAECA134C825A7\n"
            + "  SHA512:    DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F\n",
            FInfo("/c abc.txt"));
    }

    [Fact]
    public void Crc32ReadsSeveralBuffers()
    {
        // one million "a": 244 full buffers of 4096 bytes and one of 576
        MakeFile("million.txt", new string('a', 1000000));
        Assert.Contains("  CRC-32:    DC25BFBC\n", FInfo("/c million.txt"));
    }

    [Fact]
    public void VersionInformationOfAnExecutable()
    {
        // Running from BaseDir makes the bare name refer to the built executable itself.
        string sOutput = FInfo("/e FInfo.exe", BaseDir);
        Assert.Contains("Version information:\n  Product name:    FInfo\n", sOutput);
        Assert.Contains("  File version:    1.0.0.0\n", sOutput);
    }

    [Fact]
    public void NoVersionInformationOfATextFile()
    {
        MakeFile("notes.txt", "x");
        string sOutput = FInfo("/e notes.txt");
        Assert.Contains("File type:  TXT File\n", sOutput);
        Assert.DoesNotContain("Version information:", sOutput);
    }

    [Fact]
    public void AllShowsEverySection()
    {
        string sOutput = FInfo("/a FInfo.exe", BaseDir);
        Assert.Contains("File type:  EXE File\n", sOutput);
        Assert.Contains("\nFile times:\n", sOutput);
        Assert.Contains("\nHash values:\n", sOutput);
        Assert.Contains("\nVersion information:\n", sOutput);
    }

    [Theory]
    [InlineData("ro.txt", "ContentIndexed, ReadOnly")]
    [InlineData(".hidden", "Hidden, ContentIndexed")]
    public void AttributeString(string sName, string sAttributes)
    {
        string sPath = MakeFile(sName, "x");
        // Only ro.txt is made read-only; the leading dot alone must make the other file show as
        // Hidden.
        if (sName == "ro.txt")
            File.SetAttributes(sPath, FileAttributes.ReadOnly);
        Assert.Contains("Attributes: " + sAttributes + "\n", FInfo(sName));
    }

    [Theory]
    [InlineData("-c")]
    [InlineData("--C")]
    [InlineData("/c")]
    public void OptionForms(string sOption)
    {
        MakeFile("notes.txt", "x");
        // A single dash, a double dash with an uppercase letter and a slash must all select the
        // hash section.
        Assert.Contains("\nHash values:\n", FInfo(sOption + " notes.txt"));
    }
}
