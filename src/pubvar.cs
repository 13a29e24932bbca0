/*
 * Holds the program's shared static state: login results and messages, licence grade codes, the
 * server page addresses built from one base address, layout sizes and colours, and the table of
 * user-facing texts that the static constructor fills. Callers read and write these fields
 * directly, so any value set here lasts for the whole process, and the tests reset the ones they
 * change. chkEmail is the only instance member and checks an email's form.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class pubvar
{
    #region state
    public static string myMsg = string.Empty, stringOfEmail = string.Empty, stringOfPwd = string.Empty;
    public static string atxt1 = string.Empty, atxt2 = string.Empty;    //certificate code, invigilator's email
    public static string myServerDate = string.Empty, myServerTime = string.Empty;
    public static string myPermit_ID = string.Empty, myUserName = string.Empty, myEngLastNm = string.Empty, myEngFirstNm = string.Empty, myNmFmt = string.Empty;
    public static string PKAuth = string.Empty;
    /// <summary>
    /// None of these is assigned here, so each starts at 0 and the bools start at false; the login
    /// tests expect LoginSuccessFlag to still be 0 after a refused login.
    /// </summary>
    public static int xmode, xusedQty, checksum, numOnLine, numWdLearned, numWdDel, LoginSuccessFlag, myGrade;
    public static bool anaFlag, upLoadFlag;
    #endregion

    #region licence
    public static int authBit = 6;  //grade code at authCode[authBit - 3] and [authBit - 1]
    public static string[] authCode = { "1", "2", "3", "4" };   //grade codes of this product
    #endregion

    #region server
    public static string serverBaseAddr = "http://localhost:8613/";    //the login server's stand-in (stubs/LoginServer)
    /// <summary>
    /// Static initializers run once, in textual order, so serverBaseAddr must stay declared above
    /// these lines; otherwise it would still be null here and LoginURL would be just "login.php". A
    /// later change to serverBaseAddr leaves these addresses as they were, so the tests rewrite the
    /// port of the four page addresses one by one instead.
    /// </summary>
    public static string LoginURL = serverBaseAddr + "login.php";
    public static string LoginURL2 = serverBaseAddr + "servertime.php";
    public static string getCertURL = serverBaseAddr + "getcert.php";
    public static string AmtDiffURL = serverBaseAddr + "amtdiff.php";
    public static string HelpBaseAddr = serverBaseAddr + "help/";
    #endregion

    #region layout & colours
    public static Vector2 scale = new Vector2(1, 1), pivotPoint = new Vector2(0, 0);
    public static float deltaW = 0, baseW = 1024, baseH = 768, myScreenW = 1024;
    public static Color myTitleColor = new Color(0.1f, 0.2f, 0.5f);
    public static Color mycolor6 = new Color(1, 1, 1);
    public static Color mycolor7 = new Color(0.4f, 0.4f, 0.4f);
    public static Color mycolor8 = new Color(0.8f, 0.1f, 0.1f);
    #endregion

    #region texts
    public static string myTitle = "Bright Path Courseware";
    /// <summary>
    /// The trailing space is kept on purpose: the footer the scene tests expect reads "Bright Path
    /// (Bright Path Courseware) Inc."
    /// </summary>
    public static string myCmpNm = "Bright Path ";
    /// <summary>
    /// Characters 8 to 11 of "Version 2026.1.0" are "2026", the same year the scene tests expect in
    /// the footer's "2013~2026".
    /// </summary>
    public static string VerStr = "Version 2026.1.0";  //[8..11] is the year
    /// <summary>
    /// It has 173 slots so that index 172, the highest text, fits.
    /// </summary>
    public static string[] StrTable = new string[173];

    /// <summary>
    /// Runs once, after all the field initializers above, so StrTable already exists. Callers and
    /// tests look texts up by index, for example StrTable[16] for an unregistered email, so
    /// renumbering a text breaks them.
    /// </summary>
    static pubvar()
    {
        // Slots that get no text below hold empty strings rather than null.
        Array.Fill(StrTable, string.Empty);
        StrTable[6] = "The email format is invalid.";
        StrTable[7] = "Checking your account...";
        StrTable[8] = "Login";
        StrTable[9] = "Copyright";
        StrTable[10] = "Web Site";
        StrTable[15] = "The server is busy, please try again later.";
        StrTable[16] = "This email is not registered.";
        StrTable[18] = "Checking the password...";
        // The invigilator test expects text 19 to be followed by the window, as in text 19 +
        // "20260101~20260101" + ".".
        StrTable[19] = "The exam is open only on the dates ";
        StrTable[20] = "The exam is open only at the times ";
        // Texts 21 and 22 read as one sentence with a count between them, hence the trailing and
        // leading spaces; texts 91 and 92 work the same way.
        StrTable[21] = "The exam certificate allows ";
        StrTable[22] = " logins, and all have been used.";
        StrTable[23] = "Your account is valid.";
        StrTable[24] = "Checking the authCode...";
        StrTable[25] = "Welcome, ";
        StrTable[26] = "Too many users are online.";
        StrTable[27] = "This copy is unlawful.";
        StrTable[28] = "Your authCode is wrong.";
        StrTable[29] = "Your licence has expired.";
        StrTable[30] = "The password doesn't match.";
        StrTable[57] = " - Login";
        StrTable[71] = "Can't reach the server.";
        StrTable[88] = "Can't send the report to the server.";
        StrTable[91] = "Your device's word count (";
        StrTable[92] = ") doesn't match the server's.";
        StrTable[154] = "The authCode is invalid.";
        StrTable[171] = "Help";
        StrTable[172] = "The invigilator's email is not registered.";
    }
    #endregion

    //true when the text is not a valid email address
    public bool chkEmail(string email)
    {
        return !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
