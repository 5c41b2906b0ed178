using System;
using System.Text;
using System.Resources;
using System.Windows.Input;

namespace FontManager.Commands
{
  /// <summary>
  /// FontManager command tooltip helper properties.
  /// </summary>
  public static class FontManagerCmdToolTip
  {
    /// <summary>
    /// Resource manager.
    /// </summary>
    static ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.FontManagerCmdToolTipRes",
                                                      System.Reflection.Assembly.GetAssembly(typeof(App)));


    /// <summary>
    /// Key gesture.
    /// </summary>
    static string GetKeyInfo(RoutedUICommand command)
    {
      // Returns an empty suffix when the command has no gestures or its first gesture is not a key
      // gesture. Only the first gesture is shown.
      if (command == null)
        throw new ArgumentNullException("command");

      if (command.InputGestures.Count == 0)
        return "";

      KeyGesture kg = command.InputGestures[0] as KeyGesture;
      if (kg == null)
        return "";

      // For a key gesture shown as "Ctrl+N", the suffix is " (Ctrl+N)" and is appended to the
      // command text.
      return " (" + kg.DisplayString + ")";
    }


    /// <summary>
    /// New font tooltip header.
    /// </summary>
    public static string NewFontHeader
    {
      // Each header below is the command text followed by its first key gesture, so changing a
      // binding updates the tooltip.
      get { return FontManagerCommands.NewFont.Text + GetKeyInfo(FontManagerCommands.NewFont); }
    }


    /// <summary>
    /// Load font tooltip header.
    /// </summary>
    public static string LoadFontHeader
    {
      // Same rule as NewFontHeader, applied to LoadFont.
      get { return FontManagerCommands.LoadFont.Text + GetKeyInfo(FontManagerCommands.LoadFont); }
    }


    /// <summary>
    /// Save font tooltip header.
    /// </summary>
    public static string SaveFontHeader
    {
      // Same rule as NewFontHeader, applied to SaveFont.
      get { return FontManagerCommands.SaveFont.Text + GetKeyInfo(FontManagerCommands.SaveFont); }
    }


    /// <summary>
    /// Cut character tooltip header.
    /// </summary>
    public static string CutCharHeader
    {
      // Same rule as NewFontHeader, applied to CutChar.
      get { return FontManagerCommands.CutChar.Text + GetKeyInfo(FontManagerCommands.CutChar); }
    }


    /// <summary>
    /// Copy character tooltip header.
    /// </summary>
    public static string CopyCharHeader
    {
      // Same rule as NewFontHeader, applied to CopyChar.
      get { return FontManagerCommands.CopyChar.Text + GetKeyInfo(FontManagerCommands.CopyChar); }
    }


    /// <summary>
    /// Paste character tooltip header.
    /// </summary>
    public static string PasteCharHeader
    {
      // Same rule as NewFontHeader, applied to PasteChar.
      get { return FontManagerCommands.PasteChar.Text + GetKeyInfo(FontManagerCommands.PasteChar); }
    }


    /// <summary>
    /// Toggle connect tooltip header.
    /// </summary>
    public static string ToggleConnectHeader
    {
      // Same rule as NewFontHeader, applied to ToggleConnect.
      get { return FontManagerCommands.ToggleConnect.Text + GetKeyInfo(FontManagerCommands.ToggleConnect); }
    }


    /// <summary>
    /// Download tooltip header.
    /// </summary>
    public static string SendHeader
    {
      // Same rule as NewFontHeader, applied to Send.
      get { return FontManagerCommands.Send.Text + GetKeyInfo(FontManagerCommands.Send); }
    }


    /// <summary>
    /// Upload tooltip header.
    /// </summary>
    public static string ReceiveHeader
    {
      // Same rule as NewFontHeader, applied to Receive.
      get { return FontManagerCommands.Receive.Text + GetKeyInfo(FontManagerCommands.Receive); }
    }


    /// <summary>
    /// Configure communication settings tooltip header.
    /// </summary>
    public static string ComSettingsHeader
    {
      // Same rule as NewFontHeader, applied to ComSettings.
      get { return FontManagerCommands.ComSettings.Text + GetKeyInfo(FontManagerCommands.ComSettings); }
    }


    /// <summary>
    /// Toggle alpha image margin tooltip header.
    /// </summary>
    public static string ToggleDotMatrixMarginHeader
    {
      // Same rule as NewFontHeader, applied to ToggleDotMatrixMargin.
      get { return FontManagerCommands.ToggleDotMatrixMargin.Text + GetKeyInfo(FontManagerCommands.ToggleDotMatrixMargin); }
    }


    /// <summary>
    /// Alpha image simulation tooltip header.
    /// </summary>
    public static string CoupleDotMatrixHeader
    {
      // Same rule as NewFontHeader, applied to CoupleDotMatrix.
      get { return FontManagerCommands.CoupleDotMatrix.Text + GetKeyInfo(FontManagerCommands.CoupleDotMatrix); }
    }


    /// <summary>
    /// Previous character tooltip header.
    /// </summary>
    public static string PreviousCharHeader
    {
      // Same rule as NewFontHeader, applied to PreviousChar.
      get { return FontManagerCommands.PreviousChar.Text + GetKeyInfo(FontManagerCommands.PreviousChar); }
    }


    /// <summary>
    /// Next character tooltip header.
    /// </summary>
    public static string NextCharHeader
    {
      // Same rule as NewFontHeader, applied to NextChar.
      get { return FontManagerCommands.NextChar.Text + GetKeyInfo(FontManagerCommands.NextChar); }
    }


    /// <summary>
    /// Char backward tooltip header.
    /// </summary>
    public static string CharBackwardHeader
    {
      // Same rule as NewFontHeader, applied to CharBackward.
      get { return FontManagerCommands.CharBackward.Text + GetKeyInfo(FontManagerCommands.CharBackward); }
    }


    /// <summary>
    /// Char forward tooltip header.
    /// </summary>
    public static string CharForwardHeader
    {
      // Same rule as NewFontHeader, applied to CharForward.
      get { return FontManagerCommands.CharForward.Text + GetKeyInfo(FontManagerCommands.CharForward); }
    }


    /// <summary>
    /// First character tooltip header.
    /// </summary>
    public static string FirstCharHeader
    {
      // Same rule as NewFontHeader, applied to FirstChar.
      get { return FontManagerCommands.FirstChar.Text + GetKeyInfo(FontManagerCommands.FirstChar); }
    }


    /// <summary>
    /// Last character tooltip header.
    /// </summary>
    public static string LastCharHeader
    {
      // Same rule as NewFontHeader, applied to LastChar.
      get { return FontManagerCommands.LastChar.Text + GetKeyInfo(FontManagerCommands.LastChar); }
    }


    /// <summary>
    /// Clear character tooltip header.
    /// </summary>
    public static string ClearCharHeader
    {
      // Same rule as NewFontHeader, applied to ClearChar.
      get { return FontManagerCommands.ClearChar.Text + GetKeyInfo(FontManagerCommands.ClearChar); }
    }


    /// <summary>
    /// Default character tooltip header.
    /// </summary>
    public static string DefaultCharHeader
    {
      // Same rule as NewFontHeader, applied to DefaultChar.
      get { return FontManagerCommands.DefaultChar.Text + GetKeyInfo(FontManagerCommands.DefaultChar); }
    }


    /// <summary>
    /// Invert character tooltip header.
    /// </summary>
    public static string InvertCharHeader
    {
      // Same rule as NewFontHeader, applied to InvertChar.
      get { return FontManagerCommands.InvertChar.Text + GetKeyInfo(FontManagerCommands.InvertChar); }
    }


    /// <summary>
    /// Shift character left tooltip header.
    /// </summary>
    public static string ShiftCharLeftHeader
    {
      // Same rule as NewFontHeader, applied to ShiftCharLeft.
      get { return FontManagerCommands.ShiftCharLeft.Text + GetKeyInfo(FontManagerCommands.ShiftCharLeft); }
    }


    /// <summary>
    /// Shift character right tooltip header.
    /// </summary>
    public static string ShiftCharRightHeader
    {
      // Same rule as NewFontHeader, applied to ShiftCharRight.
      get { return FontManagerCommands.ShiftCharRight.Text + GetKeyInfo(FontManagerCommands.ShiftCharRight); }
    }


    /// <summary>
    /// Shift character up tooltip header.
    /// </summary>
    public static string ShiftCharUpHeader
    {
      // Same rule as NewFontHeader, applied to ShiftCharUp.
      get { return FontManagerCommands.ShiftCharUp.Text + GetKeyInfo(FontManagerCommands.ShiftCharUp); }
    }


    /// <summary>
    /// Shift character down tooltip header.
    /// </summary>
    public static string ShiftCharDownHeader
    {
      // Same rule as NewFontHeader, applied to ShiftCharDown.
      get { return FontManagerCommands.ShiftCharDown.Text + GetKeyInfo(FontManagerCommands.ShiftCharDown); }
    }


    /// <summary>
    /// New font tooltip body.
    /// </summary>
    public static string NewFontInfo
    {
      // Body texts are looked up by key in the local resource set for the current UI culture. A
      // key missing from the resources gives null instead of throwing.
      get { return _res.GetString("newFontInfo"); }
    }


    /// <summary>
    /// Load font tooltip body.
    /// </summary>
    public static string LoadFontInfo
    {
      // The key name must match the resource entry exactly, because lookups are by name.
      get { return _res.GetString("loadFontInfo"); }
    }


    /// <summary>
    /// Save font tooltip body.
    /// </summary>
    public static string SaveFontInfo
    {
      // Same lookup rule as NewFontInfo, using the saveFontInfo key.
      get { return _res.GetString("saveFontInfo"); }
    }


    /// <summary>
    /// Cut character tooltip body.
    /// </summary>
    public static string CutCharInfo
    {
      get { return _res.GetString("cutCharInfo"); }
    }


    /// <summary>
    /// Copy character tooltip body.
    /// </summary>
    public static string CopyCharInfo
    {
      get { return _res.GetString("copyCharInfo"); }
    }


    /// <summary>
    /// Paste character tooltip body.
    /// </summary>
    public static string PasteCharInfo
    {
      get { return _res.GetString("pasteCharInfo"); }
    }


    /// <summary>
    /// Toggle connect tooltip body.
    /// </summary>
    public static string ToggleConnectInfo
    {
      // Same lookup rule as NewFontInfo, using the toggleConnectInfo key.
      get { return _res.GetString("toggleConnectInfo"); }
    }


    /// <summary>
    /// Download tooltip body.
    /// </summary>
    public static string SendInfo
    {
      // Same lookup rule as NewFontInfo, using the sendInfo key.
      get { return _res.GetString("sendInfo"); }
    }


    /// <summary>
    /// Upload tooltip body.
    /// </summary>
    public static string ReceiveInfo
    {
      // Same lookup rule as NewFontInfo, using the receiveInfo key.
      get { return _res.GetString("receiveInfo"); }
    }


    /// <summary>
    /// Configure communication settings tooltip body.
    /// </summary>
    public static string ComSettingsInfo
    {
      get { return _res.GetString("comSettingsInfo"); }
    }


    /// <summary>
    /// Toggle alpha image margin tooltip body.
    /// </summary>
    public static string ToggleDotMatrixMarginInfo
    {
      get { return _res.GetString("toggleDotMatrixMarginInfo"); }
    }


    /// <summary>
    /// Alpha image simulation tooltip body.
    /// </summary>
    public static string CoupleDotMatrixInfo
    {
      get { return _res.GetString("coupleDotMatrixInfo"); }
    }


    /// <summary>
    /// Previous character tooltip body.
    /// </summary>
    public static string PreviousCharInfo
    {
      get { return _res.GetString("previousCharInfo"); }
    }


    /// <summary>
    /// Next character tooltip body.
    /// </summary>
    public static string NextCharInfo
    {
      get { return _res.GetString("nextCharInfo"); }
    }


    /// <summary>
    /// Char backward tooltip body.
    /// </summary>
    public static string CharBackwardInfo
    {
      get { return _res.GetString("charBackwardInfo"); }
    }


    /// <summary>
    /// Char forward tooltip body.
    /// </summary>
    public static string CharForwardInfo
    {
      get { return _res.GetString("charForwardInfo"); }
    }


    /// <summary>
    /// First character tooltip body.
    /// </summary>
    public static string FirstCharInfo
    {
      get { return _res.GetString("firstCharInfo"); }
    }


    /// <summary>
    /// Last character tooltip body.
    /// </summary>
    public static string LastCharInfo
    {
      get { return _res.GetString("lastCharInfo"); }
    }


    /// <summary>
    /// Clear character tooltip body.
    /// </summary>
    public static string ClearCharInfo
    {
      get { return _res.GetString("clearCharInfo"); }
    }


    /// <summary>
    /// Default character tooltip body.
    /// </summary>
    public static string DefaultCharInfo
    {
      get { return _res.GetString("defaultCharInfo"); }
    }


    /// <summary>
    /// Invert character tooltip body.
    /// </summary>
    public static string InvertCharInfo
    {
      get { return _res.GetString("invertCharInfo"); }
    }


    /// <summary>
    /// Shift character left tooltip body.
    /// </summary>
    public static string ShiftCharLeftInfo
    {
      get { return _res.GetString("shiftCharLeftInfo"); }
    }


    /// <summary>
    /// Shift character right tooltip body.
    /// </summary>
    public static string ShiftCharRightInfo
    {
      get { return _res.GetString("shiftCharRightInfo"); }
    }


    /// <summary>
    /// Shift character up tooltip body.
    /// </summary>
    public static string ShiftCharUpInfo
    {
      get { return _res.GetString("shiftCharUpInfo"); }
    }


    /// <summary>
    /// Shift character down tooltip body.
    /// </summary>
    public static string ShiftCharDownInfo
    {
      // Same lookup rule as NewFontInfo, using the shiftCharDownInfo key.
      get { return _res.GetString("shiftCharDownInfo"); }
    }




  } // class
} // namespace
