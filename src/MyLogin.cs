/*
 * Runs the login check as a coroutine. It posts the email to a login endpoint and to a second
 * endpoint whose reply begins with the server date and time. In mode 2 it first looks up an
 * invigilator account and a certificate record, whose date window, time window and quota gate the
 * login. The login reply is split into fields and the password field is compared. The 30-character
 * authorization string is then cut into single characters that chkAuthCode and chkNumOnLine check.
 * Results go only into static pubvar fields, chiefly myMsg, and success loads the LearnMain scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Not a MonoBehaviour, so LoginToDB runs only when a component passes it to StartCoroutine, as the
/// login screen does.
/// </summary>
public class myLogin
{
    pubvar xpubvar = new pubvar();
    /// <summary>
    /// Raw server replies; DBreturnStr2 is read again after parsing for the server date and time.
    /// </summary>
    string DBreturnStr = string.Empty, DBreturnStr2 = string.Empty, DBreturnGetCertStr = string.Empty, DBreturnInvigilator = string.Empty;
    string deadlinedate = string.Empty, deadlinetime = string.Empty;
    public string inputUserName;
    /// <summary>
    /// Certificate values, filled only on the mode 2 path and read only there; dates are held as
    /// 8-digit strings so they compare as text.
    /// </summary>
    private string xcertscodeid, xdateStart, xdateEnd, xtimeStart, xtimeEnd, xauthCode;
    int xmaxQty;

    /// <summary>
    /// Parsed fields of the login reply (split on ';') and of the certificate reply (split on ',').
    /// </summary>
    public string[] rntstr, rntCert;

    void Start()
    { }

    void Update()
    { }

    /// <summary>
    /// Reports its outcome through pubvar.myMsg rather than a return value; every early exit is a
    /// yield break after setting that message.
    /// </summary>
    public IEnumerator LoginToDB(string username)
    {
        // Both requests are created here so they run while the mode 2 lookups are awaited; their
        // replies are read only after the region below.
        WWWForm form = new WWWForm();
        form.AddField("email", username);
        WWW www = new WWW(pubvar.LoginURL, form);

        WWWForm form2 = new WWWForm();
        form2.AddField("email", username);
        WWW www2 = new WWW(pubvar.LoginURL2, form2);


        #region 取得監考資訊
        if (pubvar.xmode == 2)
        {
            WWWForm formX = new WWWForm();
            // The invigilator account in pubvar.atxt2 goes to the same login endpoint as the user.
            formX.AddField("email", pubvar.atxt2);
            WWW www2X = new WWW(pubvar.LoginURL, formX);
            yield return www2X;

            DBreturnInvigilator = www2X.text;
            // A reply starting with '-' is an error code; a '5' in the second character selects
            // message 172, anything else message 15, and the login stops.
            if (DBreturnInvigilator[0] == '-')
            {
                if (DBreturnInvigilator[1] == '5')
                {
                    pubvar.myMsg = pubvar.StrTable[172];
                }
                else
                {
                    pubvar.myMsg = pubvar.StrTable[15];
                }
                yield break;
            }

            WWWForm form4 = new WWWForm();
            // pubvar.atxt1 carries the certificate code being looked up.
            form4.AddField("xcert", pubvar.atxt1);
            WWW www2C = new WWW(pubvar.getCertURL, form4);
            yield return www2C;

            DBreturnGetCertStr = www2C.text;
            // On an error reply only the message is set; the coroutine carries on and the
            // certificate fields keep their previous values.
            if (DBreturnGetCertStr[0] == '-')
            {
                pubvar.myMsg = pubvar.StrTable[15];
            }
            else
            {
                // Drops two characters from each end of the reply; for example a 20-character
                // reply keeps characters 2 to 17.
                DBreturnGetCertStr = DBreturnGetCertStr.Substring(2, DBreturnGetCertStr.Length - 4);
                rntCert = DBreturnGetCertStr.Split(","[0]);

                // Strips one character from each end of every field except the last two, which
                // hold the integer quantities parsed below.
                for (int i = 0; i < rntCert.Length - 2; i++)
                {
                    rntCert[i] = rntCert[i].Substring(1, rntCert[i].Length - 2);
                }

                //rntCert[0] id
                xcertscodeid = rntCert[0];
                //rntCert[1] dateStart
                xdateStart = rntCert[1].Substring(0, 4) + rntCert[1].Substring(5, 2) + rntCert[1].Substring(8, 2);
                //rntCert[2] dateEnd
                xdateEnd = rntCert[2].Substring(0, 4) + rntCert[2].Substring(5, 2) + rntCert[2].Substring(8, 2);
                //rntCert[3] timeStart
                xtimeStart = rntCert[3];
                //rntCert[4] timeEnd
                xtimeEnd = rntCert[4];
                //rntCert[5] authCode
                xauthCode = rntCert[5];
                //rntCert[6] maxQty
                xmaxQty = int.Parse(rntCert[6]);
                //rntCert[7] usedQty
                pubvar.xusedQty = int.Parse(rntCert[7]);
            }
        }
        #endregion

        // A transport error only sets message 71; parsing below still runs on whatever text came
        // back.
        yield return www;

        if (www.error != null)
        {
            pubvar.myMsg = pubvar.StrTable[71];
        }

        yield return www2;

        DBreturnStr = www.text;
        DBreturnStr2 = www2.text;
        // Reply 2 holds the date in characters 0-7 and HHMMSS in characters 9-14; for example
        // "12345678x102030" gives the time "10:20:30".
        pubvar.myServerDate = DBreturnStr2.Substring(0, 8);
        pubvar.myServerTime = DBreturnStr2.Substring(9, 2) + ":" + DBreturnStr2.Substring(11, 2) + ":" + DBreturnStr2.Substring(13, 2);

        // Same error convention as the invigilator reply: '5' selects message 16, any other code
        // message 15.
        if (DBreturnStr[0] == '-')
        {
            if (DBreturnStr[1] == '5')
            {
                pubvar.myMsg = pubvar.StrTable[16];	//can NOT find email in server
            }
            else
            {
                pubvar.myMsg = pubvar.StrTable[15];	//server is busy	
            }
        }
        else
        {
            // Same trimming as the certificate reply, then each ';'-separated field loses its
            // first and last character, so a five-character field keeps its middle three.
            DBreturnStr = DBreturnStr.Substring(2, DBreturnStr.Length - 4);
            rntstr = DBreturnStr.Split(";"[0]);

            for (int i = 0; i < rntstr.Length; i++)
            {
                rntstr[i] = rntstr[i].Substring(1, rntstr[i].Length - 2);
            }

            // Field 7 is the permit id, 9 the user name, 10 and 11 the English names and 12 the
            // name format; fields 12 and 13 become "0" when empty.
            pubvar.myPermit_ID = rntstr[7];
            pubvar.myUserName = rntstr[9];
            if (rntstr[10] == null) rntstr[10] = string.Empty;
            if (rntstr[11] == null) rntstr[11] = string.Empty;
            if (rntstr[12] == string.Empty || rntstr[12] == null) rntstr[12] = "0";
            if (rntstr[13] == string.Empty || rntstr[13] == null) rntstr[13] = "0";
            pubvar.myEngLastNm = rntstr[10];
            pubvar.myEngFirstNm = rntstr[11];
            pubvar.myNmFmt = rntstr[12];

            // In mode 0 with a certificate code entered, field 4 is replaced by thirty '0'
            // characters before the length check.
            if (pubvar.atxt1 != string.Empty && pubvar.xmode == 0)
            {
                //rntstr[4]當作 authCode, authCode 30個0
                rntstr[4] = "000000000000000000000000000000";
            }

            // Field 1 must equal the typed password exactly; message 18 set next is interim and is
            // overwritten by every later outcome.
            if (rntstr[1] == pubvar.stringOfPwd)
            {
                pubvar.myMsg = pubvar.StrTable[18];	//check password			

                // Later steps read characters 0, 1, 2, 27, 29 and two offsets from authBit, so
                // anything but exactly 30 characters is rejected.
                if (rntstr[4].Length != 30)
                {
                    pubvar.myMsg = pubvar.StrTable[154];	//authCode is invalid
                    yield break;
                }

                // Mode 2 windows are inclusive at both ends and compared as strings, which orders
                // correctly only while both sides share the same fixed-width form.
                if (pubvar.xmode == 2)
                {
                    if (string.Compare(pubvar.myServerDate, xdateStart) < 0 ||
                        string.Compare(xdateEnd, pubvar.myServerDate) < 0)
                    {
                        // Each failed window check sets the message, resets the certificate auth
                        // code to thirty zeros, clears atxt1, drops to mode 1 and stops.
                        pubvar.myMsg = pubvar.StrTable[19] + xdateStart + "~" + xdateEnd + ".";
                        xauthCode = "000000000000000000000000000000";
                        pubvar.atxt1 = string.Empty;
                        pubvar.xmode = 1;
                        yield break;
                    }

                    if (string.Compare(pubvar.myServerTime, xtimeStart) < 0 ||
                        string.Compare(xtimeEnd, pubvar.myServerTime) < 0)
                    {
                        pubvar.myMsg = pubvar.StrTable[20] + xtimeStart + "~" + xtimeEnd + ".";
                        xauthCode = "000000000000000000000000000000";
                        pubvar.atxt1 = string.Empty;
                        pubvar.xmode = 1;
                        yield break;
                    }

                    // Quota is full when usedQty has reached maxQty; with maxQty 30 and usedQty 30
                    // the login is refused.
                    if (xmaxQty <= pubvar.xusedQty)
                    {
                        pubvar.myMsg = pubvar.StrTable[21] + xmaxQty + pubvar.StrTable[22];
                        xauthCode = "000000000000000000000000000000";
                        pubvar.atxt1 = string.Empty;
                        pubvar.xmode = 1;
                        yield break;
                    }

                    //監考登入
                    rntstr[4] = xauthCode;
                    // On success the certificate's auth code replaces the user's and the used
                    // count rises by one in pubvar only.
                    pubvar.xusedQty++;
                }

                #region 確認授權時間
                // Account deadline from field 2, reduced to 8 digits the same way as the
                // certificate dates.
                deadlinedate = rntstr[2].Substring(0, 4) + rntstr[2].Substring(5, 2) + rntstr[2].Substring(8, 2);
                deadlinetime = DBreturnStr2.Substring(9, 6);

                // In mode 2 the certificate end date replaces the account deadline.
                if (pubvar.xmode == 2)
                {
                    deadlinedate = xdateEnd;
                }

                // Inclusive: a login on the deadline date itself still passes.
                if (string.Compare(DBreturnStr2.Substring(0, 8), deadlinedate) <= 0)
                {
                    // Mode 1 keeps the window-failure message already set instead of message 23.
                    if (pubvar.xmode != 1)
                    {
                        pubvar.myMsg = pubvar.StrTable[23];	//uses' account still OK
                    }
                    #region 驗證授權碼
                    // Two characters at authBit-3 and authBit-1 form tmp1; with authBit 10 these
                    // are indices 7 and 9. Index 27 is the online tier, 2 the feature code, 29 the
                    // package flag, 0 the OS and 1 the usage mode.
                    string tmp1 = rntstr[4].Substring(pubvar.authBit - 3, 1) + rntstr[4].Substring(pubvar.authBit - 1, 1); //grade
                    string tmp2 = rntstr[4].Substring(27, 1); //number Online
                    string tmp3 = rntstr[4].Substring(2, 1); //analysis & upload
                    pubvar.PKAuth = rntstr[4].Substring(29, 1); //unlock from PKG
                    string tmpOS = rntstr[4].Substring(0, 1); //OS
                    string tmpTcScTstLrn = rntstr[4].Substring(1, 1); //tc sc tst lrn
                    // Field 5 is the server's word count, compared below with the local learned
                    // plus deleted count.
                    pubvar.checksum = int.Parse(rntstr[5]); //check sum of striWdLearned and striWdDeleted

                    // Grade, OS and usage-mode characters must all pass before the online count is
                    // considered.
                    if (chkAuthCode(tmp1, tmpTcScTstLrn, tmpOS))
                    {
                        pubvar.myMsg = pubvar.StrTable[24];	   //validate authCode

                        // Field 3 is the number already online; it is read before chkNumOnLine so
                        // the tier limit applies to it.
                        pubvar.numOnLine = int.Parse(rntstr[3]); //number Online user
                        #region
                        if (chkNumOnLine(tmp2))
                        {
                            // Counts must match unless the feature code contains 'z', which lets a
                            // mismatch through.
                            if (pubvar.checksum == pubvar.numWdLearned + pubvar.numWdDel || tmp3.Contains("z"))
                            {
                                if (tmp3.Contains("z") && pubvar.checksum != pubvar.numWdLearned + pubvar.numWdDel)
                                {
                                    // With the 'z' override the mismatch is still reported; the
                                    // reply is awaited but not inspected.
                                    WWWForm form3 = new WWWForm();
                                    form3.AddField("permit_ID", pubvar.myPermit_ID);
                                    form3.AddField("xgrade", pubvar.myGrade);
                                    form3.AddField("clientAmt", pubvar.numWdLearned + pubvar.numWdDel);
                                    form3.AddField("dbAmt", pubvar.checksum);

                                    WWW www3 = new WWW(pubvar.AmtDiffURL, form3);
                                    yield return www3;
                                }
                                pubvar.numOnLine++;    //add added one online user
                                pubvar.myMsg = pubvar.StrTable[25] + pubvar.myUserName; //welcome
                                Application.LoadLevel("LearnMain"); //prepare test								
                            }
                            else
                            {
                                pubvar.LoginSuccessFlag = 0;    //Login is NOT Success

                                // Same report as the 'z' case, sent when the counts differ and
                                // there is no override.
                                WWWForm form2x = new WWWForm();
                                form2x.AddField("permit_ID", pubvar.myPermit_ID);
                                form2x.AddField("xgrade", pubvar.myGrade);
                                form2x.AddField("clientAmt", pubvar.numWdLearned + pubvar.numWdDel);
                                form2x.AddField("dbAmt", pubvar.checksum);

                                WWW www2x = new WWW(pubvar.AmtDiffURL, form2x);
                                yield return www2x;

                                if (www2x.error != null)
                                {
                                    pubvar.myMsg = pubvar.StrTable[88];	//can not send Error msg	
                                }

                                pubvar.myMsg = pubvar.StrTable[91] + (pubvar.numWdLearned + pubvar.numWdDel) + pubvar.StrTable[92]; //your device info is not matched.
                            }

                            // Runs after both branches of the count check and sets the success
                            // flag and feature flags before loading LearnMain.
                            pubvar.myMsg = pubvar.StrTable[25] + pubvar.myUserName; //welcome
                            pubvar.LoginSuccessFlag = 1; //Login is Success

                            // Feature code as two bits: "1" turns on analysis, "2" upload, "3"
                            // both; "0" and any other value turn both off.
                            switch (tmp3)
                            {
                                case "0":
                                    pubvar.anaFlag = false;
                                    pubvar.upLoadFlag = false;
                                    break;
                                case "1":
                                    pubvar.anaFlag = true;
                                    pubvar.upLoadFlag = false;
                                    break;
                                case "2":
                                    pubvar.anaFlag = false;
                                    pubvar.upLoadFlag = true;
                                    break;
                                case "3":
                                    pubvar.anaFlag = true;
                                    pubvar.upLoadFlag = true;
                                    break;
                                default:
                                    pubvar.anaFlag = false;
                                    pubvar.upLoadFlag = false;
                                    break;
                            }
                            // Certificate logins always allow upload, whatever the feature code
                            // says.
                            if (pubvar.xmode == 2)
                            {
                                pubvar.upLoadFlag = true;
                            }

                            Application.LoadLevel("LearnMain"); //prepare test
                        }
                        else
                        {
                            // Tier limit from chkNumOnLine reached; the login stops here with
                            // message 26.
                            pubvar.myMsg = pubvar.StrTable[26]; //over the number Online
                        }
                        #endregion
                    }
                    else
                    {
                        if (tmp1 == "0")
                        {
                            pubvar.myMsg = pubvar.StrTable[27];	//unlawfully
                        }
                        else
                        {
                            pubvar.myMsg = pubvar.StrTable[28];	//your authCode is wrong
                        }
                    }
                    #endregion
                }
                else
                {
                    // Server date is past the deadline chosen above.
                    pubvar.myMsg = pubvar.StrTable[29];	//over the authorize date
                }
                #endregion
            }
            else
            {
                // Password field did not match; nothing else in the reply is checked.
                pubvar.myMsg = pubvar.StrTable[30];	//password not match
            }
        }
    }

    /// <summary>
    /// Three stages, all required. tmp1 must contain one of the first four entries of
    /// pubvar.authCode. The OS character must match the running platform, with 'z' matching any.
    /// Then the usage-mode character "2" denies, while "0", "1", "z" or any other value keeps the
    /// result true. For example, OS "1" on Android with usage mode "2" returns false.
    /// </summary>
    bool chkAuthCode(string tmp1, string tmpTcScTstLrn, string tmpOS)
    {
        bool pubtmp = false;

        if (tmp1.Contains(pubvar.authCode[0]) ||
            tmp1.Contains(pubvar.authCode[1]) ||
            tmp1.Contains(pubvar.authCode[2]) ||
            tmp1.Contains(pubvar.authCode[3]))
        {
            // An OS character outside 0-3 and 'z' leaves pubtmp false, so the usage-mode check is
            // skipped.
            switch (tmpOS)
            {
                case "0":
                    if (Application.platform == RuntimePlatform.WindowsPlayer ||
                        Application.platform == RuntimePlatform.WindowsEditor ||
                        Application.platform == RuntimePlatform.WindowsWebPlayer)
                        pubtmp = true;
                    break;
                case "1":
                    if (Application.platform == RuntimePlatform.Android)
                        pubtmp = true;
                    break;
                case "2":
                    if (Application.platform == RuntimePlatform.OSXPlayer ||
                        Application.platform == RuntimePlatform.OSXEditor ||
                        Application.platform == RuntimePlatform.OSXDashboardPlayer)
                        pubtmp = true;
                    break;
                case "3":
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                        pubtmp = true;
                    break;
                case "z":
                    pubtmp = true;
                    break;
            }
            if (pubtmp)
            {
                switch (tmpTcScTstLrn)
                {
                    case "0":
                        pubtmp = true;
                        break;
                    case "1":
                        pubtmp = true;
                        break;

                    case "2":
                        pubtmp = false;
                        break;
                    case "z":
                        pubtmp = true;
                        break;
                }
            }
            else pubtmp = false;
        }
        else
        {
            pubtmp = false;
        }

        return pubtmp;
    }

    /// <summary>
    /// Maps the tier character to an exclusive limit on users already online: '0' allows under 5,
    /// '1' to '9' under 50 times the digit, 'a' to 'y' continue in steps of 50 from 500 to 1700,
    /// and 'z' has no limit. An unknown character returns false. For example, tier '2' with 100
    /// online fails and with 99 passes.
    /// </summary>
    bool chkNumOnLine(string tmp2)
    {
        bool pubtmp = false;

        switch (tmp2)
        {
            case "0":
                if (pubvar.numOnLine < 5)
                    pubtmp = true;
                break;
            case "1":
                if (pubvar.numOnLine < 50)
                    pubtmp = true;
                break;
            case "2":
                if (pubvar.numOnLine < 100)
                    pubtmp = true;
                break;
            case "3":
                if (pubvar.numOnLine < 150)
                    pubtmp = true;
                break;
            case "4":
                if (pubvar.numOnLine < 200)
                    pubtmp = true;
                break;
            case "5":
                if (pubvar.numOnLine < 250)
                    pubtmp = true;
                break;
            case "6":
                if (pubvar.numOnLine < 300)
                    pubtmp = true;
                break;
            case "7":
                if (pubvar.numOnLine < 350)
                    pubtmp = true;
                break;
            case "8":
                if (pubvar.numOnLine < 400)
                    pubtmp = true;
                break;
            case "9":
                if (pubvar.numOnLine < 450)
                    pubtmp = true;
                break;
            case "a":
                if (pubvar.numOnLine < 500)
                    pubtmp = true;
                break;
            case "b":
                if (pubvar.numOnLine < 550)
                    pubtmp = true;
                break;
            case "c":
                if (pubvar.numOnLine < 600)
                    pubtmp = true;
                break;
            case "d":
                if (pubvar.numOnLine < 650)
                    pubtmp = true;
                break;
            case "e":
                if (pubvar.numOnLine < 700)
                    pubtmp = true;
                break;
            case "f":
                if (pubvar.numOnLine < 750)
                    pubtmp = true;
                break;
            case "g":
                if (pubvar.numOnLine < 800)
                    pubtmp = true;
                break;
            case "h":
                if (pubvar.numOnLine < 850)
                    pubtmp = true;
                break;
            case "i":
                if (pubvar.numOnLine < 900)
                    pubtmp = true;
                break;
            case "j":
                if (pubvar.numOnLine < 950)
                    pubtmp = true;
                break;
            case "k":
                if (pubvar.numOnLine < 1000)
                    pubtmp = true;
                break;
            case "l":
                if (pubvar.numOnLine < 1050)
                    pubtmp = true;
                break;
            case "m":
                if (pubvar.numOnLine < 1100)
                    pubtmp = true;
                break;
            case "n":
                if (pubvar.numOnLine < 1150)
                    pubtmp = true;
                break;
            case "o":
                if (pubvar.numOnLine < 1200)
                    pubtmp = true;
                break;
            case "p":
                if (pubvar.numOnLine < 1250)
                    pubtmp = true;
                break;
            case "q":
                if (pubvar.numOnLine < 1300)
                    pubtmp = true;
                break;
            case "r":
                if (pubvar.numOnLine < 1350)
                    pubtmp = true;
                break;
            case "s":
                if (pubvar.numOnLine < 1400)
                    pubtmp = true;
                break;
            case "t":
                if (pubvar.numOnLine < 1450)
                    pubtmp = true;
                break;
            case "u":
                if (pubvar.numOnLine < 1500)
                    pubtmp = true;
                break;
            case "v":
                if (pubvar.numOnLine < 1550)
                    pubtmp = true;
                break;
            case "w":
                if (pubvar.numOnLine < 1600)
                    pubtmp = true;
                break;
            case "x":
                if (pubvar.numOnLine < 1650)
                    pubtmp = true;
                break;
            case "y":
                if (pubvar.numOnLine < 1700)
                    pubtmp = true;
                break;
            case "z":
                pubtmp = true;
                break;
        }

        return pubtmp;
    }
}
