/*
 * Prints a report about one file named on the command line. Main turns the switches into a
 * FileInfoParams, and GetFileInfo uses it to decide which optional parts (times, hashes, version
 * information) to gather into a FileInfoStruct passed by ref. ShowFileInfo then prints from that
 * struct under the same flags, so a group of fields is only printed when the flag that filled it
 * is set. Type, owner and short name come from Utils, and the hash strings come from Hashes.
 */
using System;
using System.IO;

namespace FInfo
{

    class Program
    {
        /// <summary>
        /// Size in bytes plus the same size divided by 1024 and by 1024 squared; GetFileInfo fills
        /// all three together.
        /// </summary>
        struct FileSizeStruct
        {
            public Int64 B;
            public double KB;
            public double MB;
        }

        /// <summary>
        /// Local and UTC forms of the three file times; they are only set when
        /// FileInfoParams.bTimes is true.
        /// </summary>
        struct FileTimeStruct
        {
            public DateTime Created;
            public DateTime CreatedUtc;
            public DateTime Modified;
            public DateTime ModifiedUtc;
            public DateTime Accessed;
            public DateTime AccessedUtc;
        }

        /// <summary>
        /// Everything gathered about one file. String fields that are never assigned stay null, and
        /// ShowFileInfo only reads the time, hash and version groups when the matching flag is on.
        /// </summary>
        struct FileInfoStruct
        {
            public string FileName;
            public string ShortName;

            public FileSizeStruct Sizes;
            public FileTimeStruct Times;
            public FileAttributes Attributes;
            public string FileType;
            public string FileOwnerSID;
            public string FileOwnerName;
            /// <summary>
            /// Comma-separated attribute names built in GetFileInfo, such as "Archive,
            /// ContentIndexed".
            /// </summary>
            public string AttrStrLong;

            /// <summary>
            /// True only when version data was read and its file version, product version and
            /// product name were all non-null; ShowFileInfo prints VersionInfo only then.
            /// </summary>
            public bool VersionInfoAvail;
            public System.Diagnostics.FileVersionInfo VersionInfo;
            /// <summary>
            /// Comma-separated list of whichever Debug, Patched, PreRelease, PrivateBuild and
            /// SpecialBuild flags are set, or an empty string when none is.
            /// </summary>
            public string VersionInfoOptStr;

            public string HashCRC32, HashMD5, HashSHA1, HashSHA256, HashSHA384, HashSHA512, HashRipeMD160;

        }

        /// <summary>
        /// Which optional sections Main asked for. The same value goes to GetFileInfo and
        /// ShowFileInfo, so what is gathered and what is printed agree.
        /// </summary>
        struct FileInfoParams
        {
            public bool bTimes;
            public bool bHashes;
            public bool bExeInfo;
        }

        static void ShowFileInfo(FileInfoParams FIP, FileInfoStruct FI)
        {
            Console.WriteLine("Filename:   {0}", FI.FileName);
            // The short name is shown only when the lookup returned text that differs from the
            // full path, so a path whose short form is identical is not repeated.
            if ((FI.ShortName != "") && (FI.ShortName != FI.FileName))
                Console.WriteLine("Short name: {0}", FI.ShortName);
            // N0 and N2 add group separators, so 1,572,864 bytes prints as "1,572,864 Byte
            // (1,536.00 KB / 1.50 MB)" in an English culture.
            Console.WriteLine("File size:  {0:N0} Byte ({1:N2} KB / {2:N2} MB)", FI.Sizes.B, FI.Sizes.KB, FI.Sizes.MB);
            if (FI.AttrStrLong != "")
                Console.WriteLine("Attributes: {0}", FI.AttrStrLong);
            if (FI.FileType != "")
                Console.WriteLine("File type:  {0}", FI.FileType);
            if (FI.FileOwnerSID != "")
                Console.WriteLine("Owner SID:  {0}", FI.FileOwnerSID);
            if (FI.FileOwnerName != "")
                Console.WriteLine("Owner Name: {0}", FI.FileOwnerName);

            // Times, hashes and version data were only filled under the same flags, so these
            // guards also keep unfilled fields out of the output.
            if (FIP.bTimes)
            {
                Console.WriteLine("\r\nFile times:");
                Console.WriteLine("  Modified: {0} ({1} UTC)", FI.Times.Modified, FI.Times.ModifiedUtc);
                Console.WriteLine("  Accessed: {0} ({1} UTC)", FI.Times.Accessed, FI.Times.AccessedUtc);
                Console.WriteLine("  Created:  {0} ({1} UTC)", FI.Times.Created, FI.Times.CreatedUtc);
            }

            if (FIP.bHashes)
            {
                Console.WriteLine("\r\nHash values:");
                if (FI.HashCRC32 != "")
                    Console.WriteLine("  CRC-32:    {0}", FI.HashCRC32);
                if (FI.HashMD5 != "")
                    Console.WriteLine("  MD5:       {0}", FI.HashMD5);
                if (FI.HashRipeMD160 != "")
                    Console.WriteLine("  RipeMD160: {0}", FI.HashRipeMD160);
                if (FI.HashSHA1 != "")
                    Console.WriteLine("  SHA1:      {0}", FI.HashSHA1);
                if (FI.HashSHA256 != "")
                    Console.WriteLine("  SHA256:    {0}", FI.HashSHA256);
                if (FI.HashSHA384 != "")
                    Console.WriteLine("  SHA384:    {0}", FI.HashSHA384);
                if (FI.HashSHA512 != "")
                    Console.WriteLine("  SHA512:    {0}", FI.HashSHA512);
            }

            if (FIP.bExeInfo && FI.VersionInfoAvail)
            {
                Console.WriteLine("\r\nVersion information:");
                Console.WriteLine("  Product name:    {0}", FI.VersionInfo.ProductName);
                // Builds the version from the four numeric parts, e.g. 10.0.19041.1, rather than
                // from the version strings.
                Console.WriteLine("  Product version: {0}", FI.VersionInfo.ProductMajorPart + "." + FI.VersionInfo.ProductMinorPart + "." + FI.VersionInfo.ProductBuildPart + "." + FI.VersionInfo.ProductPrivatePart);
                if (FI.VersionInfo.FileDescription != "")
                    Console.WriteLine("  Description:     {0}", FI.VersionInfo.FileDescription);
                if (FI.VersionInfo.Comments != "")
                    Console.WriteLine("  Comments:        {0}", FI.VersionInfo.Comments);
                if (FI.VersionInfo.CompanyName != "")
                    Console.WriteLine("  Company name:    {0}", FI.VersionInfo.CompanyName);
                if (FI.VersionInfo.LegalCopyright != "")
                    Console.WriteLine("  Copyright:       {0}", FI.VersionInfo.LegalCopyright);
                if (FI.VersionInfo.LegalTrademarks != "")
                    Console.WriteLine("  Trademarks:      {0}", FI.VersionInfo.LegalTrademarks);
                if (FI.VersionInfo.OriginalFilename != "")
                    Console.WriteLine("  Original name:   {0}", FI.VersionInfo.OriginalFilename);
                if (FI.VersionInfo.InternalName != "")
                    Console.WriteLine("  Internal name:   {0}", FI.VersionInfo.InternalName);
                Console.WriteLine("  File version:    {0}", FI.VersionInfo.FileMajorPart + "." + FI.VersionInfo.FileMinorPart + "." + FI.VersionInfo.FileBuildPart + "." + FI.VersionInfo.FilePrivatePart);
                if (FI.VersionInfo.PrivateBuild != "")
                    Console.WriteLine("  Private build:   {0}", FI.VersionInfo.PrivateBuild);
                if (FI.VersionInfo.SpecialBuild != "")
                    Console.WriteLine("  Special build:   {0}", FI.VersionInfo.SpecialBuild);
                // Empty when no build flag is set, in which case the Options line is left out.
                if (FI.VersionInfoOptStr != "")
                    Console.WriteLine("  Options:         {0}", FI.VersionInfoOptStr);
            }
        }

        /// <summary>
        /// Fills FI for sFileName and returns true, or returns false without touching FI when no
        /// file exists at that path. Name, size, attributes, type and owner are always gathered;
        /// times, hashes and version data are gathered only when the matching FIP flag is set.
        /// </summary>
        static bool GetFileInfo(string sFileName, FileInfoParams FIP, ref FileInfoStruct FI)
        {
            if (!File.Exists(sFileName))
                return false;
            else
            {
                FileInfo FileInfo = new FileInfo(sFileName);
                FI.FileName = FileInfo.FullName;
                FI.ShortName = Utils.GetShortFileName(FI.FileName);
                FI.Sizes.B = FileInfo.Length;
                // Divides as double so fractions survive: 1,572,864 bytes gives 1536 KB and 1.5
                // MB.
                FI.Sizes.KB = FileInfo.Length / (double)1024;
                FI.Sizes.MB = FileInfo.Length / (double)1024 / 1024;
                FI.Attributes = FileInfo.Attributes;
                // Each set flag appends its name plus ", ", and the trailing separator is cut off
                // after the last check.
                if ((FI.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
                    FI.AttrStrLong += "Archive, ";
                if ((FI.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed)
                    FI.AttrStrLong += "Compressed, ";
                if ((FI.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted)
                    FI.AttrStrLong += "Encrypted, ";
                if ((FI.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    FI.AttrStrLong += "Hidden, ";
                // Either ContentIndexed or NotContentIndexed is always appended, so the list is
                // never empty and the Attributes line is always printed.
                if ((FI.Attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed)
                    FI.AttrStrLong += "NotContentIndexed, ";
                else
                    FI.AttrStrLong += "ContentIndexed, ";
                if ((FI.Attributes & FileAttributes.Offline) == FileAttributes.Offline)
                    FI.AttrStrLong += "Offline, ";
                if ((FI.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    FI.AttrStrLong += "ReadOnly, ";
                if ((FI.Attributes & FileAttributes.System) == FileAttributes.System)
                    FI.AttrStrLong += "System, ";
                if ((FI.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
                    FI.AttrStrLong += "Temporary, ";
                // Drops the final ", ", so "Archive, ContentIndexed, " becomes "Archive,
                // ContentIndexed".
                if (FI.AttrStrLong.Length > 2)
                    FI.AttrStrLong = FI.AttrStrLong.Remove(FI.AttrStrLong.Length - 2, 2);
                // Looks up type, owner SID and owner name by the path as given. The owner helpers
                // return an empty string when GetOwner throws, and ShowFileInfo then skips that
                // line.
                FI.FileType = Utils.GetTypeName(sFileName);
                FI.FileOwnerSID = Utils.GetFileOwnerSID(sFileName);
                FI.FileOwnerName = Utils.GetFileOwnerName(sFileName);

                if (FIP.bTimes)
                {
                    FI.Times.Accessed = FileInfo.LastAccessTime;
                    FI.Times.AccessedUtc = FileInfo.LastAccessTimeUtc;
                    FI.Times.Created = FileInfo.CreationTime;
                    FI.Times.CreatedUtc = FileInfo.CreationTimeUtc;
                    FI.Times.Modified = FileInfo.LastWriteTime;
                    FI.Times.ModifiedUtc = FileInfo.LastWriteTimeUtc;
                }

                // Each hash method opens and reads the whole file again, so asking for hashes
                // reads the file seven times.
                if (FIP.bHashes)
                {
                    FI.HashCRC32 = Hashes.CRC32_File(sFileName);
                    FI.HashMD5 = Hashes.MD5_File(sFileName);
                    FI.HashSHA1 = Hashes.SHA1_File(sFileName);
                    FI.HashSHA256 = Hashes.SHA256_File(sFileName);
                    FI.HashSHA384 = Hashes.SHA384_File(sFileName);
                    FI.HashSHA512 = Hashes.SHA512_File(sFileName);
                    FI.HashRipeMD160 = Hashes.RipeMD160_File(sFileName);
                }

                // Reset before the attempt, so that any failure inside the try, swallowed by the
                // empty catch, leaves version data marked unavailable.
                FI.VersionInfoAvail = false;

                if (FIP.bExeInfo)
                    try
                    {
                        FI.VersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(sFileName);
                        // A null file version, product version or product name is turned into an
                        // exception. That sends it down the same catch path, and VersionInfoAvail
                        // stays false.
                        if ((FI.VersionInfo.FileVersion == null) || (FI.VersionInfo.ProductVersion == null) || (FI.VersionInfo.ProductName == null))
                            throw new Exception("VersionInfo is NULL");
                        FI.VersionInfoOptStr = "";
                        if (FI.VersionInfo.IsDebug)
                            FI.VersionInfoOptStr += "Debug, ";
                        if (FI.VersionInfo.IsPatched)
                            FI.VersionInfoOptStr += "Patched, ";
                        if (FI.VersionInfo.IsPreRelease)
                            FI.VersionInfoOptStr += "PreRelease, ";
                        if (FI.VersionInfo.IsPrivateBuild)
                            FI.VersionInfoOptStr += "PrivateBuild, ";
                        if (FI.VersionInfo.IsSpecialBuild)
                            FI.VersionInfoOptStr += "SpecialBuild, ";
                        // Removes the trailing ", " only when something was appended, so "Debug,
                        // PreRelease, " becomes "Debug, PreRelease".
                        if (FI.VersionInfoOptStr.Length > 2)
                            FI.VersionInfoOptStr = FI.VersionInfoOptStr.Remove(FI.VersionInfoOptStr.Length - 2, 2);
                        FI.VersionInfoAvail = true;
                    }
                    catch { }

                return true;
            }
        }

        /// <summary>
        /// Prints the name, the usage line and the switch list. CmdLine also accepts each switch
        /// with '-' or '--' and in any letter case.
        /// </summary>
        static void ShowHelp()
        {
            Console.WriteLine("FInfo 1.0");
            Console.WriteLine("Displays file information.");

            Console.WriteLine("Copyright © 2007 Jane Doe");
            Console.WriteLine("<info@tools.example> (www.tools.example)");
            Console.WriteLine("");
            Console.WriteLine("Usage:");
            Console.WriteLine("  FINFO [/t][/c][/e][/a] <Filename>");
            Console.WriteLine("");
            Console.WriteLine("Options:");
            Console.WriteLine("  /t  Show the MAC times of the file");
            Console.WriteLine("  /c  Show the hash values of the file");
            Console.WriteLine("  /e  Show version information (executables only)");
            Console.WriteLine("  /a  Show all the above informations");
        }

        /// <summary>
        /// Prints help when there are no arguments, when ? or help is given, or when the number of
        /// plain arguments is not one. Otherwise it reads the e, c and t switches, lets a turn all
        /// three on, and reports on the single file or prints a not-found message.
        /// </summary>
        static void Main(string[] args)
        {
            FileInfoStruct FI = new FileInfoStruct();
            FileInfoParams FIP = new FileInfoParams();

            if (args.Length < 1)
                ShowHelp();
            else
            {
                if (CmdLine.OptionExists(args, "?") || (CmdLine.OptionExists(args, "help")))
                    ShowHelp();
                else
                {
                    // Switch names are matched case-insensitively, so /E, -e and --e all turn on
                    // version information.
                    FIP.bExeInfo = CmdLine.OptionExists(args, "e");
                    FIP.bHashes = CmdLine.OptionExists(args, "c");
                    FIP.bTimes = CmdLine.OptionExists(args, "t");
                    if (CmdLine.OptionExists(args, "a"))
                    {
                        FIP.bExeInfo = true;
                        FIP.bHashes = true;
                        FIP.bTimes = true;
                    }
                    string[] NonOptionArgs = CmdLine.GetNonOptionArgs(args);
                    // Exactly one plain argument is required; zero or several, e.g. "finfo a.txt
                    // b.txt", show help instead.
                    if (NonOptionArgs.Length != 1)
                        ShowHelp();
                    else
                    {
                        // FI is passed by ref, so the struct GetFileInfo fills is the one
                        // ShowFileInfo prints.
                        if (GetFileInfo(NonOptionArgs[0], FIP, ref FI))
                            ShowFileInfo(FIP, FI);
                        else
                            Console.WriteLine("File \"{0}\" not found!", NonOptionArgs[0]);
                    }
                }
            }
        }
    }
}
