using UnityEngine;
#pragma warning disable 108,114

public partial class mainscenecode1 : MonoBehaviour
{
    public Texture specIcon;
    public GUISkin testGUIskin;
    public Texture p2Texture;
    /// <summary>
    /// Non-zero means the password is stored in PlayerPrefs along with the email.
    /// </summary>
    int savePwd;
    myLogin xlogin;
    pubvar xpubvar;
    GUIStyle guiStyle;
    GUIStyle buttonStyle;
    GUIStyle textFieldStyle;

    void OnApplicationQuit()
    {
        // Asks Unity to cancel every quit request routed through this component.
        Application.CancelQuit();
    }

    void Update()
    { }

    void Awake()
    {
        // LoginToDB is created here but started from this component, because myLogin cannot run
        // coroutines itself.
        xlogin = new myLogin();
        xpubvar = new pubvar();
        guiStyle = new GUIStyle();
        pubvar.stringOfEmail = PlayerPrefs.GetString("PlayerEmail");
        savePwd = PlayerPrefs.GetInt("SavePwd");
        if (savePwd != 0)
            pubvar.stringOfPwd = PlayerPrefs.GetString("stringOfPwd");
    }

    void OnGUI()
    {
        // All later rectangles are in base layout units, shifted horizontally by deltaW and then
        // scaled around the pivot.
        GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
        GUI.skin = testGUIskin;

        GUI.DrawTexture(new Rect(pubvar.deltaW, 0, pubvar.baseW, pubvar.baseH), p2Texture);

        #region options & icons & title
        GUI.DrawTexture(new Rect(pubvar.deltaW + 865, 107, 60, 60), specIcon);
        guiStyle.fontSize = 28;
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.wordWrap = true;
        guiStyle.normal.textColor = pubvar.myTitleColor;
        GUI.Label(new Rect(pubvar.deltaW + 270, 90, 600, 100), pubvar.myTitle + pubvar.StrTable[57], guiStyle);
        #endregion

        #region 登入區
        guiStyle.fontSize = 30;
        guiStyle.alignment = TextAnchor.MiddleRight;
        // These are the skin's own style objects, so the font and colour changes also apply to
        // other controls drawn with this skin.
        textFieldStyle = GUI.skin.textField;
        textFieldStyle.fontSize = 30;
        textFieldStyle.alignment = TextAnchor.MiddleLeft;
        textFieldStyle.hover.textColor = pubvar.mycolor6;

        // Immediate-mode fields return the edited text each frame; storing it back in pubvar is
        // what LoginToDB later reads.
        pubvar.stringOfEmail = GUI.TextField(new Rect(pubvar.deltaW + 336, 285, 458, 53), pubvar.stringOfEmail, textFieldStyle);
        pubvar.stringOfPwd = GUI.PasswordField(new Rect(pubvar.deltaW + 336, 372, 458, 53), pubvar.stringOfPwd, '*', 40, textFieldStyle);

        guiStyle.fontSize = 18;
        guiStyle.wordWrap = true;
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.normal.textColor = pubvar.mycolor8;
        // Redrawn each frame, so messages set by the running coroutine appear without any extra
        // call.
        GUI.Label(new Rect(pubvar.deltaW, 438, pubvar.baseW, 35), pubvar.myMsg, guiStyle);
        #endregion

        #region Button & Label
        guiStyle.fontSize = 30;
        guiStyle.normal.textColor = pubvar.mycolor6;
        guiStyle.alignment = TextAnchor.MiddleLeft;

        buttonStyle = GUI.skin.button;
        buttonStyle.fontSize = 30;
        buttonStyle.alignment = TextAnchor.MiddleCenter;

        if (GUI.Button(new Rect(pubvar.deltaW + 90, 600, 200, 50), pubvar.StrTable[8], buttonStyle))
        {
            // Preferences are written before validation, so even rejected input is remembered.
            PlayerPrefs.SetString("PlayerEmail", pubvar.stringOfEmail);
            PlayerPrefs.SetInt("SavePwd", savePwd);

            if (savePwd != 0)
                PlayerPrefs.SetString("stringOfPwd", pubvar.stringOfPwd);
            else
                PlayerPrefs.DeleteKey("stringOfPwd");

            pubvar.xmode = 0;

            // A true result from chkEmail, or an empty password, shows message 6 and no request is
            // sent.
            if (xpubvar.chkEmail(pubvar.stringOfEmail) || pubvar.stringOfPwd == string.Empty)
            {
                pubvar.myMsg = pubvar.StrTable[6];	//email format invalid				
            }
            else
            {
                pubvar.myMsg = pubvar.StrTable[7];	//check your account	
                pubvar.LoginSuccessFlag = 0;    //Login is NOT Success
                StartCoroutine(xlogin.LoginToDB(pubvar.stringOfEmail));
            }
        }

        buttonStyle.fontSize = 22;
        if (GUI.Button(new Rect(pubvar.deltaW + 305, 600, 200, 50), pubvar.StrTable[171], buttonStyle))
            Application.OpenURL(pubvar.HelpBaseAddr);

        buttonStyle.fontSize = 30;
        if (GUI.Button(new Rect(pubvar.deltaW + 519, 600, 200, 50), pubvar.StrTable[9], buttonStyle))
        {
            Application.LoadLevel("CopyrightScene");
        }

        if (GUI.Button(new Rect(pubvar.deltaW + 734, 600, 200, 50), pubvar.StrTable[10], buttonStyle))
        {
            Application.OpenURL(pubvar.serverBaseAddr);
        }

        // Characters 8-11 of VerStr form the end of the year range, so VerStr must be at least 12
        // characters long.
        string tmpMsg = "Copyright © 2013~" + pubvar.VerStr.Substring(8, 4) + " All rights reserved.\n" +
                        pubvar.myCmpNm + "(Bright Path Courseware) Inc.\n" + pubvar.VerStr;

        guiStyle.normal.textColor = pubvar.mycolor7;
        guiStyle.fontSize = 20;
        guiStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(pubvar.deltaW, 680, pubvar.myScreenW, 90), tmpMsg, guiStyle);
        #endregion
    }
}
