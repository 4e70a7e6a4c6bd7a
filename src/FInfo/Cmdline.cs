/*
 * Splits a command line into switches and plain arguments. An argument is a switch when it starts
 * with '/' or '-'. OptionExists matches a switch name after stripping '/', '-' or '--', and
 * GetNonOptionArgs keeps every other non-empty argument in order.
 */
using System;

class CmdLine
{
    public static string[] GetNonOptionArgs(string[] args)
    {
        string[] sRetVal = new string[0];
        foreach (string sArg in args)
            if (sArg.Length >= 1)
                if ((sArg[0] != '/') && (sArg[0] != '-'))
                {
                    // Grows the result by one slot per kept argument, so {"/t", "a.txt", "-c"}
                    // yields {"a.txt"}; empty strings are dropped by the length check above.
                    Array.Resize(ref sRetVal, sRetVal.Length + 1);
                    sRetVal[sRetVal.Length - 1] = sArg;
                }
        return sRetVal;
    }

    public static bool OptionExists(string[] args, string sOption, bool bCaseSensitive)
    {
        foreach (string sArg in args)
        {
            if (sArg.Length >= 1)
            {
                string sOpt;
                if (sArg[0] == '-')
                {
                    sOpt = sArg.Substring(1);
                    // A double dash is stripped as one prefix, so "--help", "-help" and "/help"
                    // all give "help", while a lone "-" gives an empty name.
                    if ((sArg.Length > 1) && (sArg[1] == '-'))
                        sOpt = sArg.Substring(2);
                }
                else
                    if (sArg[0] == '/')
                        sOpt = sArg.Substring(1);
                    else
                        continue;
                if (bCaseSensitive)
                {
                    if (sOpt == sOption)
                        return true;
                }
                else
                    if (sOpt.ToLower() == sOption.ToLower())
                        return true;
            }
        }
        return false;
    }

    public static bool OptionExists(string[] args, string sOption)
    {
        return OptionExists(args, sOption, false);
    }
}
