/*
 * Computes file checksums and digests as uppercase hexadecimal strings. CRC32_File builds its own
 * lookup table and streams the file in 4096-byte blocks. The other methods hand an open stream to
 * a .NET hash algorithm and hex-encode the resulting bytes, and every method opens the file by
 * name on each call.
 */
using System;
using System.IO;
using System.Security.Cryptography;

class Hashes
{
    /// <summary>
    /// Reflected CRC-32 with polynomial 0xEDB88320, start value 0xFFFFFFFF and a final inversion.
    /// The "X" format writes no leading zeros, so an empty file, where the read loop never runs,
    /// gives 0xFFFFFFFF ^ 0xFFFFFFFF, printed as "0".
    /// </summary>
    public static string CRC32_File(string FileName)
    {
        long[] CRCTable = new long[256];

        Int64 Poly = 0xedb88320L;

        int Counter = 0;
        while (Counter < 256)
        {
            // Each table entry is its index shifted right eight times, with the polynomial XORed
            // in whenever the bit shifted out is 1.
            Int64 CRC = Counter;
            for (int i = 0; i < 8; i++)
            {
                if ((CRC & 1) == 1)
                    CRC = ((CRC >> 1) ^ Poly);
                else
                    CRC >>= 1;
            }
            CRCTable[Counter] = CRC;
            Counter++;

        }

        Int64 Length;
        int BufferSize = 4096;
        byte[] Buffer;
        Int64 Result;
        
        FileStream FileStr = new FileStream(FileName, FileMode.Open, FileAccess.Read);
        Length = FileStr.Length;
        Result = 0xFFFFFFFF;
        while (Length > 0)
        {
            // The last block shrinks to the bytes left, so a 10,000-byte file is read as 4096,
            // 4096 and 1808 bytes.
            if (Length < BufferSize)
                BufferSize = (int) Length;
            Buffer = new byte[BufferSize];
            FileStr.Read(Buffer, 0, BufferSize);
            for (long bCnt = 0; bCnt < BufferSize; bCnt++)
            {
                // Since & binds tighter than ^, this is (Result >> 8) ^ CRCTable[(byte ^ Result) &
                // 0xFF], kept to 32 bits. The low byte of the running value, mixed with the next
                // file byte, picks the table entry.
                Result = ((Result & 0xFFFFFF00) / 0x100) & 0xFFFFFF ^ CRCTable[Buffer[bCnt] ^ Result & 0xFF];
            }
            Length -= BufferSize;
        }
        FileStr.Close();
        // Inverts and masks to 32 bits so the cast to UInt32 keeps the whole value.
        Result = ((Result ^ 0xFFFFFFFF) & 0xFFFFFFFF);
        return ((UInt32) Result).ToString("X");

    }

    public static string MD5_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        MD5 hashInstance = new MD5CryptoServiceProvider();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        // BitConverter gives pairs like "AB-01-..."; removing the dashes leaves 32 hex digits for
        // MD5's 16 bytes, and 40, 64, 96, 128 and 40 for the methods below.
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }

    public static string SHA1_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        System.Security.Cryptography.SHA1 hashInstance = new System.Security.Cryptography.SHA1Managed();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }

    public static string SHA256_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        System.Security.Cryptography.SHA256 hashInstance = new System.Security.Cryptography.SHA256Managed();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }

    public static string SHA384_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        System.Security.Cryptography.SHA384 hashInstance = new System.Security.Cryptography.SHA384Managed();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }

    public static string SHA512_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        System.Security.Cryptography.SHA512 hashInstance = new System.Security.Cryptography.SHA512Managed();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }

    public static string RipeMD160_File(string sFileName)
    {
        FileStream fsFileStream = File.OpenRead(sFileName);
        System.Security.Cryptography.RIPEMD160 hashInstance = new System.Security.Cryptography.RIPEMD160Managed();
        byte[] hashData = hashInstance.ComputeHash(fsFileStream);
        fsFileStream.Close();
        return BitConverter.ToString(hashData).Replace("-", "").ToUpper();
    }
}
