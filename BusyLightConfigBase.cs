/*
 * Loads configuration settings on demand through the Registry helper, caches them, and exposes
 * them as properties that raise PropertyChanged. Each setting pairs a cached value with a
 * read-only flag, and a sentinel marks it as not yet loaded: a negative int or null. The first get
 * reads the stored value, clamps it, caches it and raises events for both the value and its RO_
 * flag. An RO_ getter forces that load first, because the flag is only known after a read. Setters
 * write to the Registry and then update the cache, and colors and pulse sequences share read and
 * save helpers.
 */
using System;
using System.Collections.Generic;
using Busylight;
using System.ComponentModel;

namespace Zentadex
{
  /// <summary>
  /// Abstract, so only derived types are created; they inherit the cached state, and the two
  /// virtual On... methods are the points where they can intercept notifications.
  /// </summary>
  internal abstract class BusyLightConfigBase : INotifyPropertyChanged
  {
    /// <summary>
    /// The brightness cache starts at -2 rather than -1 because -1 is a valid loaded value, so
    /// "unloaded" has to be a number the load can never produce.
    /// </summary>
    bool _ro_DefaultBrightness = false; int _defaultBrightness = -2;
    /// <summary>
    /// For this field and the int fields below it, any value under 0 means not loaded yet; a load
    /// stores the raw number, and the bool property reports it as value &gt; 0.
    /// </summary>
    internal bool _ro_MuteOnAway = false; int _muteOnAway = -1;
    internal bool _ro_AwayOnLockedScreen = false; int _awayOnLockedScreen = -1;
    internal bool _ro_PulsingEnabled = false; int _pulsingEnabled = -1;
    internal bool _ro_DisableMouseHook = false; int _disableMouseHook = -1;
    internal bool _ro_GUILanguage = false; int _guiLanguage = -1;
    internal bool _ro_MissedCallNotification = false; int _missedCallNotification = -1;
    internal bool _ro_IMAlert = false; int _imAlert = -1;
    internal bool _ro_SoundClip = false; int _soundClip = -1;
    internal bool _ro_Volume = false; int _volume = -1;

    /// <summary>
    /// For the color caches, null means not loaded; the first get replaces it with an object built
    /// from three stored channels.
    /// </summary>
    bool _ro_MissedCallAlert = false; internal BusylightColor _missedCallAlert = null;
    bool _ro_Busy = false; internal BusylightColor _busy = null;
    bool _ro_Free = false; internal BusylightColor _free = null;
    bool _ro_Ringing = false; internal BusylightColor _ringing = null;
    bool _ro_NewIM = false; internal BusylightColor _newIM = null;
    bool _ro_Away = false; internal BusylightColor _away = null;
    bool _ro_DoNotDisturb = false; internal BusylightColor _doNotDisturb = null;
    bool _ro_BusyInCallSequence = false; internal BusylightColor _busyInCallSequence = null;
    bool _ro_In_A_Meeting = false; internal BusylightColor _in_A_Meeting = null;
    bool _ro_SMSTextMessage = false; internal BusylightColor _smsTextMessage = null;

    /// <summary>
    /// The pulse sequences are stored under the same sections as their colors, and null again means
    /// not loaded.
    /// </summary>
    bool _ro_BusyInCallSequence_Steps = false; internal PulseSequence _busyInCallSequence_Steps = null;
    bool _ro_In_A_Meeting_Steps = false; internal PulseSequence _in_A_Meeting_Steps = null;


    /// <summary>
    /// Raised for value changes and for RO_ flag changes alike; the event name tells the two apart
    /// ("Busy" versus "RO_Busy").
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raised only through OnReadonlyPropertyChanged; the lazy loads in this class report RO_
    /// changes on PropertyChanged instead.
    /// </summary>
    public event PropertyChangedEventHandler ReadonlyPropertyChanged;

    /// <summary>
    /// The handler list is checked for null first, because invoking an event with no subscribers
    /// would throw.
    /// </summary>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }
    protected virtual void OnReadonlyPropertyChanged(PropertyChangedEventArgs e)
    {
      if (ReadonlyPropertyChanged != null)
        ReadonlyPropertyChanged(this, e);
    }

    /// <summary>
    /// Assigns and notifies only when the value really changes, judged by
    /// EqualityComparer&lt;T&gt;.Default. For example, a cache holding 1 given 1 again raises
    /// nothing, and for BusylightColor the result depends on that type's own Equals.
    /// </summary>
    protected void SetPropertyField<T>(string propertyName, ref T field, T newValue)
    {
      if (!EqualityComparer<T>.Default.Equals(field, newValue))
      {
        field = newValue;
        OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Same change check as above, but the caller picks which raiser runs, for example
    /// OnReadonlyPropertyChanged; the handler must be non-null whenever the values differ.
    /// </summary>
    protected void SetPropertyField<T>(string propertyName, ref T field, T newValue, Action<PropertyChangedEventArgs> eventHandler)
    {
      if (!EqualityComparer<T>.Default.Equals(field, newValue))
      {
        field = newValue;
        eventHandler(new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// The read-only flag is a side product of loading the value, so this getter may have to
    /// trigger the load before it can answer.
    /// </summary>
    internal bool RO_DefaultBrightness
    {
      get
      {
        // The test is < -1, matching the -2 sentinel; a discard read of DefaultBrightness runs its
        // loading branch.
        if (_defaultBrightness < -1)
          _ = DefaultBrightness;
        return _ro_DefaultBrightness;
      }
      private set
      {
        if (value)
        {
          if (!_ro_DefaultBrightness)
            _ro_DefaultBrightness = value;
        }
      }
    }
    /// <summary>
    /// The valid range after a load is -1 to 2; -1 is what any out-of-range stored number turns
    /// into.
    /// </summary>
    internal int DefaultBrightness
    {
      get
      {
        if (_defaultBrightness < -1)
        {
          bool isReadonly;
          // -1 is passed as the fallback, which then goes through the same range check as a stored
          // value.
          int d = Registry.GetDwordValue("DefaultBrightness", -1, out isReadonly);
          // Examples: stored 2 stays 2; stored 3 or 7 becomes -1; stored -5 becomes -1. Because
          // the result is never below -1, the cache never falls back to the sentinel, so there is
          // no second read.
          int val = (d < -1 || d >= 3) ? -1 : d;
          SetPropertyField<int>("DefaultBrightness", ref _defaultBrightness, val);
          // The value event fires before the flag event; the flag event fires only when isReadonly
          // is true, because the flag starts false.
          SetPropertyField<bool>("RO_DefaultBrightness", ref _ro_DefaultBrightness, isReadonly);
        }
        return _defaultBrightness; 
      }
      set
      {
        // Only 0 to 2 can be written, so -1 can be loaded but never set. Other values, and any
        // write while read-only, are dropped without an error. The RO_ check loads from the
        // Registry first if nothing is cached yet.
        if (!RO_DefaultBrightness && value > -1 && value < 3)
        {
          // The Registry write comes before the cache update, so if the write throws, the cached
          // value and listeners stay as they were.
          Registry.SetDwordValue("DefaultBrightness", value);
          SetPropertyField<int>("DefaultBrightness", ref _defaultBrightness, value);
        }
      }
    }

    /// <summary>
    /// Same load-on-demand scheme as RO_DefaultBrightness, but with the plain &lt; 0 sentinel test.
    /// </summary>
    internal bool RO_MuteOnAway
    {
      get
      {
        // If the stored number is negative, the cache stays below 0, so this line and the
        // MuteOnAway getter read again on every access.
        if (_muteOnAway < 0)
          _ = MuteOnAway;
        return _ro_MuteOnAway;
      }
      private set
      {
        if (value)
        {
          if (!_ro_MuteOnAway)
            _ro_MuteOnAway = value;
        }
      }
    }
    /// <summary>
    /// Stored as a number but exposed as a bool: 0 is false and any positive number is true, so
    /// stored 2 reads as true.
    /// </summary>
    internal bool MuteOnAway
    {
      get
      {
        if (_muteOnAway < 0)
        {
          bool isReadonly;
          // A fallback of 0 makes this setting read as false when the fallback is used.
          int val = Registry.GetDwordValue("MuteOnAway", 0, out isReadonly);
          SetPropertyField<int>("MuteOnAway", ref _muteOnAway, val);
          SetPropertyField<bool>("RO_MuteOnAway", ref _ro_MuteOnAway, isReadonly);
        }
        return _muteOnAway > 0; 
      }
      set
      {
        // The stored value is always normalised to 1 or 0, so any other stored number is replaced
        // on the first assignment.
        Registry.SetDwordValue("MuteOnAway", value ? 1 : 0);
        // The cache is set to the same 0 or 1 that was written, keeping the two in step without a
        // new read.
        SetPropertyField<int>("MuteOnAway", ref _muteOnAway, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Forces the AwayOnLockedScreen load when its cache is still negative, then returns the flag
    /// that load set.
    /// </summary>
    internal bool RO_AwayOnLockedScreen
    {
      get
      {
        if (_awayOnLockedScreen < 0)
          _ = AwayOnLockedScreen;
        return _ro_AwayOnLockedScreen;
      }
      private set
      {
        if (value)
        {
          if (!_ro_AwayOnLockedScreen)
            _ro_AwayOnLockedScreen = value;
        }
      }
    }
    /// <summary>
    /// A fallback of 1, so this reads as true when the fallback applies; the stored-int and &gt; 0
    /// rules are the same as for MuteOnAway.
    /// </summary>
    internal bool AwayOnLockedScreen
    {
      get
      {
        if (_awayOnLockedScreen < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("AwayOnLockedScreen", 1, out isReadonly);
          SetPropertyField<int>("AwayOnLockedScreen", ref _awayOnLockedScreen, val);
          SetPropertyField<bool>("RO_AwayOnLockedScreen", ref _ro_AwayOnLockedScreen, isReadonly);
        }
        return _awayOnLockedScreen > 0; 
      }
      set
      {
        // Registry first, then cache, the same order as the other bool setters.
        Registry.SetDwordValue("AwayOnLockedScreen", value ? 1 : 0);
        SetPropertyField<int>("AwayOnLockedScreen", ref _awayOnLockedScreen, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Loads PulsingEnabled on first use so that the flag reflects what the Registry reported.
    /// </summary>
    internal bool RO_PulsingEnabled
    {
      get
      {
        if (_pulsingEnabled < 0)
          _ = PulsingEnabled;
        return _ro_PulsingEnabled;
      }
      private set
      {
        if (value)
        {
          if (!_ro_PulsingEnabled)
            _ro_PulsingEnabled = value;
        }
      }
    }
    /// <summary>
    /// Reads with a fallback of 1; a stored 0 turns pulsing off, and any positive number turns it
    /// on.
    /// </summary>
    internal bool PulsingEnabled
    {
      get
      {
        if (_pulsingEnabled < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("PulsingEnabled", 1, out isReadonly);
          SetPropertyField<int>("PulsingEnabled", ref _pulsingEnabled, val);
          SetPropertyField<bool>("RO_PulsingEnabled", ref _ro_PulsingEnabled, isReadonly);
        }
        return _pulsingEnabled > 0; 
      }
      set
      {
        Registry.SetDwordValue("PulsingEnabled", value ? 1 : 0);
        SetPropertyField<int>("PulsingEnabled", ref _pulsingEnabled, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Same lazy pattern; a discard read of DisableMouseHook fills both the cache and this flag.
    /// </summary>
    internal bool RO_DisableMouseHook
    {
      get
      {
        if (_disableMouseHook < 0)
          _ = DisableMouseHook;
        return _ro_DisableMouseHook;
      }
      private set
      {
        if (value)
        {
          if (!_ro_DisableMouseHook)
            _ro_DisableMouseHook = value;
        }
      }
    }
    /// <summary>
    /// A fallback of 1, so the fallback case reports true.
    /// </summary>
    internal bool DisableMouseHook
    {
      get
      {
        if (_disableMouseHook < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("DisableMouseHook", 1, out isReadonly);
          SetPropertyField<int>("DisableMouseHook", ref _disableMouseHook, val);
          SetPropertyField<bool>("RO_DisableMouseHook", ref _ro_DisableMouseHook, isReadonly);
        }
        return _disableMouseHook > 0; 
      }
      set 
      { 
        Registry.SetDwordValue("DisableMouseHook", value ? 1 : 0);
        SetPropertyField<int>("DisableMouseHook", ref _disableMouseHook, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Answers only after GUILanguage has been read at least once.
    /// </summary>
    internal bool RO_GUILanguage
    {
      get
      {
        if (_guiLanguage < 0)
          _ = GUILanguage;
        return _ro_GUILanguage;
      }
      private set
      {
        if (value)
        {
          if (!_ro_GUILanguage)
            _ro_GUILanguage = value;
        }
      }
    }
    /// <summary>
    /// Exposed as a bool like the others, so the stored number's magnitude is lost in the property;
    /// only "&gt; 0" reaches callers.
    /// </summary>
    internal bool GUILanguage
    {
      get
      {
        if (_guiLanguage < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("GUILanguage", 1, out isReadonly);
          SetPropertyField<int>("GUILanguage", ref _guiLanguage, val);
          SetPropertyField<bool>("RO_GUILanguage", ref _ro_GUILanguage, isReadonly);
        }
        return _guiLanguage > 0; 
      }
      set 
      { 
        Registry.SetDwordValue("GUILanguage", value ? 1 : 0);
        SetPropertyField<int>("GUILanguage", ref _guiLanguage, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Forces the MissedCallNotification load when the cache is negative.
    /// </summary>
    internal bool RO_MissedCallNotification
    {
      get
      {
        if (_missedCallNotification < 0)
          _ = MissedCallNotification;
        return _ro_MissedCallNotification;
      }
      private set
      {
        if (value)
        {
          if (!_ro_MissedCallNotification)
            _ro_MissedCallNotification = value;
        }
      }
    }
    /// <summary>
    /// A fallback of 1; the value event is raised only if the loaded number differs from the -1
    /// sentinel.
    /// </summary>
    internal bool MissedCallNotification
    {
      get
      {
        if (_missedCallNotification < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("MissedCallNotification", 1, out isReadonly);
          SetPropertyField<int>("MissedCallNotification", ref _missedCallNotification, val);
          SetPropertyField<bool>("RO_MissedCallNotification", ref _ro_MissedCallNotification, isReadonly);
        }
        return _missedCallNotification > 0; 
      }
      set 
      { 
        Registry.SetDwordValue("MissedCallNotification", value ? 1 : 0);
        SetPropertyField<int>("MissedCallNotification", ref _missedCallNotification, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Same lazy flag read, keyed on the IMAlert cache being negative.
    /// </summary>
    internal bool RO_IMAlert
    {
      get
      {
        if (_imAlert < 0)
          _ = IMAlert;
        return _ro_IMAlert;
      }
      private set
      {
        if (value)
        {
          if (!_ro_IMAlert)
            _ro_IMAlert = value;
        }
      }
    }
    /// <summary>
    /// A fallback of 1; positive numbers read as true.
    /// </summary>
    internal bool IMAlert
    {
      get
      {
        if (_imAlert < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("IMAlert", 1, out isReadonly);
          SetPropertyField<int>("IMAlert", ref _imAlert, val);
          SetPropertyField<bool>("RO_IMAlert", ref _ro_IMAlert, isReadonly);
        }
        return _imAlert > 0; 
      }
      set 
      { 
        Registry.SetDwordValue("IMAlert", value ? 1 : 0);
        SetPropertyField<int>("IMAlert", ref _imAlert, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Reads SoundClip first if needed, so the flag is never reported before a load has been tried.
    /// </summary>
    internal bool RO_SoundClip
    {
      get
      {
        if (_soundClip < 0)
          _ = SoundClip;
        return _ro_SoundClip;
      }
      private set
      {
        if (value)
        {
          if (!_ro_SoundClip)
            _ro_SoundClip = value;
        }
      }
    }
    /// <summary>
    /// A fallback of 1; assignment stores 1 or 0.
    /// </summary>
    internal bool SoundClip
    {
      get
      {
        if (_soundClip < 0)
        {
          bool isReadonly;
          int val = Registry.GetDwordValue("SoundClip", 1, out isReadonly);
          SetPropertyField<int>("SoundClip", ref _soundClip, val);
          SetPropertyField<bool>("RO_SoundClip", ref _ro_SoundClip, isReadonly);
        }
        return _soundClip > 0;
      }
      set 
      { 
        Registry.SetDwordValue("SoundClip", value ? 1 : 0);
        SetPropertyField<int>("SoundClip", ref _soundClip, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Forces the Volume load when its cache is below 0.
    /// </summary>
    internal bool RO_Volume
    {
      get
      {
        if (_volume < 0)
          _ = Volume;
        return _ro_Volume;
      }
      private set
      {
        if (value)
        {
          if (!_ro_Volume)
            _ro_Volume = value;
        }
      }
    }
    /// <summary>
    /// The stored number is shown only as a bool: any positive level reads as true, and assigning
    /// writes 1 or 0 over whatever level was stored.
    /// </summary>
    internal bool Volume
    {
      get
      { 
        if (_volume < 0)
        {
          bool isReadonly;
          // The fallback comes from BusylightDefaults.default_volume rather than a literal.
          int val = Registry.GetDwordValue("Volume", BusylightDefaults.default_volume, out isReadonly);
          SetPropertyField<int>("Volume", ref _volume, val);
          SetPropertyField<bool>("RO_Volume", ref _ro_Volume, isReadonly);
        }
        return _volume > 0; 
      }
      set
      {
        Registry.SetDwordValue("Volume", value ? 1 : 0);
        SetPropertyField<int>("Volume", ref _volume, value ? 1 : 0);
      }
    }

    /// <summary>
    /// Reads the Red, Green and Blue values from the given section, each with its own fallback, and
    /// builds a new color from them.
    /// </summary>
    private BusylightColor ReadColorFromRegistry(string section, int red_default, int green_default, int blue_default, out bool isReadonly)
    {
      bool redReadonly, greenReadonly, blueReadonly;
      BusylightColor color = new BusylightColor()
      {
        RedRgbValue = Registry.GetDwordValue(section, "Red", red_default, out redReadonly),
        GreenRgbValue = Registry.GetDwordValue(section, "Green", green_default, out greenReadonly),
        BlueRgbValue = Registry.GetDwordValue(section, "Blue", blue_default, out blueReadonly)
      };
      // The color counts as read-only if any one of its three channels is read-only.
      isReadonly = blueReadonly || redReadonly || greenReadonly;
      // Caps each channel at 100 on the same object; the return value can be ignored because the
      // instance is changed in place.
      FixBLColor_MaxRGBValues(color);
      return color;
    }

    /// <summary>
    /// Writes the channels exactly as given, without the 100 cap that reads apply. A null color
    /// throws when its first channel is read.
    /// </summary>
    private void SaveColorToRegistry(string section, BusylightColor color)
    {
      Registry.SetDwordValue(section, "Red", color.RedRgbValue);
      Registry.SetDwordValue(section, "Green", color.GreenRgbValue);
      Registry.SetDwordValue(section, "Blue", color.BlueRgbValue);
    }

    private PulseSequence ReadPulseSequenceFromRegistry(string section, BusylightColor color, int default_step1, int default_step2, int default_step3, int default_step4, int default_step5, int default_step6, int default_step7, out bool isReadonly)
    {
      bool rs1, rs2, rs3, rs4, rs5, rs6, rs7;
      PulseSequence pulseSequence = new PulseSequence()
      {
        Color = color,
        Step1 = Registry.GetDwordValue(section, "Step1", default_step1, out rs1),
        Step2 = Registry.GetDwordValue(section, "Step2", default_step2, out rs2),
        Step3 = Registry.GetDwordValue(section, "Step3", default_step3, out rs3),
        Step4 = Registry.GetDwordValue(section, "Step4", default_step4, out rs4),
        Step5 = Registry.GetDwordValue(section, "Step5", default_step5, out rs5),
        Step6 = Registry.GetDwordValue(section, "Step6", default_step6, out rs6),
        Step7 = Registry.GetDwordValue(section, "Step7", default_step7, out rs7)
      };
      isReadonly = rs1 || rs2 || rs3 || rs4 || rs5 || rs6 || rs7;
      pulseSequence.Step1 = FixColor_MaxIntValue(pulseSequence.Step1);
      pulseSequence.Step2 = FixColor_MaxIntValue(pulseSequence.Step2);
      pulseSequence.Step3 = FixColor_MaxIntValue(pulseSequence.Step3);
      pulseSequence.Step4 = FixColor_MaxIntValue(pulseSequence.Step4);
      pulseSequence.Step5 = FixColor_MaxIntValue(pulseSequence.Step5);
      pulseSequence.Step6 = FixColor_MaxIntValue(pulseSequence.Step6);
      pulseSequence.Step7 = FixColor_MaxIntValue(pulseSequence.Step7);
      return pulseSequence;
    }

    /// <summary>
    /// Uses the BusyInCall step fallbacks for whatever section it is given, so every caller gets
    /// those defaults.
    /// </summary>
    private PulseSequence ReadPulseSequenceFromRegistry(string section, BusylightColor color, out bool isReadonly)
    {
      bool rs1, rs2, rs3, rs4, rs5, rs6, rs7;
      PulseSequence pulseSequence = new PulseSequence()
      {
        Color = color,
        Step1 = Registry.GetDwordValue(section, "Step1", BusylightDefaults.default_busyincall_step1, out rs1),
        Step2 = Registry.GetDwordValue(section, "Step2", BusylightDefaults.default_busyincall_step2, out rs2),
        Step3 = Registry.GetDwordValue(section, "Step3", BusylightDefaults.default_busyincall_step3, out rs3),
        Step4 = Registry.GetDwordValue(section, "Step4", BusylightDefaults.default_busyincall_step4, out rs4),
        Step5 = Registry.GetDwordValue(section, "Step5", BusylightDefaults.default_busyincall_step5, out rs5),
        Step6 = Registry.GetDwordValue(section, "Step6", BusylightDefaults.default_busyincall_step6, out rs6),
        Step7 = Registry.GetDwordValue(section, "Step7", BusylightDefaults.default_busyincall_step7, out rs7)
      };
      // As with colors, one read-only step makes the whole sequence read-only.
      isReadonly = rs1 || rs2 || rs3 || rs4 || rs5 || rs6 || rs7;
      // Each step is capped at 100; for example, a stored 140 becomes 100 and a stored 30 stays
      // 30.
      pulseSequence.Step1 = FixColor_MaxIntValue(pulseSequence.Step1);
      pulseSequence.Step2 = FixColor_MaxIntValue(pulseSequence.Step2);
      pulseSequence.Step3 = FixColor_MaxIntValue(pulseSequence.Step3);
      pulseSequence.Step4 = FixColor_MaxIntValue(pulseSequence.Step4);
      pulseSequence.Step5 = FixColor_MaxIntValue(pulseSequence.Step5);
      pulseSequence.Step6 = FixColor_MaxIntValue(pulseSequence.Step6);
      pulseSequence.Step7 = FixColor_MaxIntValue(pulseSequence.Step7);
      return pulseSequence;
    }

    /// <summary>
    /// Writes only the seven steps to the section; the sequence's Color is not saved here, since
    /// the color setter saves that under the same section.
    /// </summary>
    private void SavePulseSequenceToRegistry(string section, PulseSequence steps)
    {
      Registry.SetDwordValue(section, "Step1", steps.Step1);
      Registry.SetDwordValue(section, "Step2", steps.Step2);
      Registry.SetDwordValue(section, "Step3", steps.Step3);
      Registry.SetDwordValue(section, "Step4", steps.Step4);
      Registry.SetDwordValue(section, "Step5", steps.Step5);
      Registry.SetDwordValue(section, "Step6", steps.Step6);
      Registry.SetDwordValue(section, "Step7", steps.Step7);
    }

    /// <summary>
    /// Caps at 100 only: 150 becomes 100, while 0 and negative numbers such as -5 pass through
    /// unchanged.
    /// </summary>
    internal int FixColor_MaxIntValue(int value)
    {
      if (value > 100)
        return 100;
      return value;
    }

    /// <summary>
    /// Changes the given color in place and returns the same instance so that calls can be chained;
    /// a null color throws when its first channel is read.
    /// </summary>
    internal BusylightColor FixBLColor_MaxRGBValues(BusylightColor color)
    {
      color.RedRgbValue = FixColor_MaxIntValue(color.RedRgbValue);
      color.GreenRgbValue = FixColor_MaxIntValue(color.GreenRgbValue);
      color.BlueRgbValue = FixColor_MaxIntValue(color.BlueRgbValue);
      return color;
    }

    /// <summary>
    /// Color flags use null as the "not loaded" sign, so the first query reads MissedCallAlert from
    /// the Registry.
    /// </summary>
    internal bool RO_MissedCallAlert
    {
      get
      {
        if (_missedCallAlert == null)
          _ = MissedCallAlert;
        return _ro_MissedCallAlert;
      }
      private set
      {
        if (value)
        {
          if (!_ro_MissedCallAlert)
            _ro_MissedCallAlert = value;
        }
      }
    }
    /// <summary>
    /// The fallback is blue only: red and green are 0, and blue comes from
    /// default_missedConversationAlert_blue.
    /// </summary>
    internal BusylightColor MissedCallAlert
    {
      get
      {
        if (_missedCallAlert == null)
        {
          bool isReadonly;
          BusylightColor val = ReadColorFromRegistry("MissedCallAlert", 0, 0, BusylightDefaults.default_missedConversationAlert_blue, out isReadonly);
          SetPropertyField<BusylightColor>("MissedCallAlert", ref _missedCallAlert, val);
          SetPropertyField<bool>("RO_MissedCallAlert", ref _ro_MissedCallAlert, isReadonly);
        }
        return _missedCallAlert; 
      }
      set
      {
        // An assignment while read-only is ignored silently. The RO_ check loads the stored color
        // first if nothing is cached, which can raise events before the write.
        if (!RO_MissedCallAlert)
        {
          // value must be non-null, because saving reads its channels; the cache then keeps the
          // same object that was passed in.
          SaveColorToRegistry("MissedCallAlert", value);
          SetPropertyField<BusylightColor>("MissedCallAlert", ref _missedCallAlert, value);
        }
      }
    }

    /// <summary>
    /// Triggers the Busy load when its cache is null, then returns the flag.
    /// </summary>
    internal bool RO_Busy
    {
      get 
      {
        if (_busy == null)
          _ = Busy;
        return _ro_Busy;
      }
      private set
      {
        if (value)
        {
          if (!_ro_Busy)
            _ro_Busy = value;
        }
      }
    }
    internal BusylightColor Busy
    { 
      get
      {
        if (_busy == null)
        {
          bool isReadonly;
          // The fallback is red only, from default_busy_red.
          BusylightColor val = ReadColorFromRegistry("Busy", BusylightDefaults.default_busy_red, 0, 0, out isReadonly);
          SetPropertyField<BusylightColor>("Busy", ref _busy, val);
          SetPropertyField<bool>("RO_Busy", ref _ro_Busy, isReadonly);
        }
        return _busy; 
      }
      set
      {
        // Skipped entirely when the Busy section was reported read-only.
        if (!RO_Busy)
        {
          SaveColorToRegistry("Busy", value);
          SetPropertyField<BusylightColor>("Busy", ref _busy, value);
        }
      }
    }

    /// <summary>
    /// Loads Free on first use, because the flag comes from reading its three channels.
    /// </summary>
    internal bool RO_Free
    {
      get
      {
        if (_free == null)
          _ = Free;
        return _ro_Free;
      }
      private set
      {
        if (value)
        {
          if (!_ro_Free)
            _ro_Free = value;
        }
      }
    }
    internal BusylightColor Free
    { 
      get
      {
        if (_free == null)
        {
          bool isReadonly;
          // The fallback is green only, from default_free_green.
          BusylightColor val = ReadColorFromRegistry("Free", 0, BusylightDefaults.default_free_green, 0, out isReadonly);
          SetPropertyField<BusylightColor>("Free", ref _free, val);
          SetPropertyField<bool>("RO_Free", ref _ro_Free, isReadonly);
        }
        return _free; 
      }
      set 
      {
        if (!RO_Free)
        {
          SaveColorToRegistry("Free", value);
          SetPropertyField<BusylightColor>("Free", ref _free, value);
        }
      }
    }

    /// <summary>
    /// Queries Ringing first if it has never been read.
    /// </summary>
    internal bool RO_Ringing
    {
      get
      {
        if (_ringing == null)
          _ = Ringing;
        return _ro_Ringing;
      }
      private set
      {
        if (value)
        {
          if (!_ro_Ringing)
            _ro_Ringing = value;
        }
      }
    }
    internal BusylightColor Ringing
    {
      get 
      {
        if (_ringing == null)
        {
          bool isReadonly;
          // The fallback is blue only, from default_ringing_blue.
          BusylightColor val = ReadColorFromRegistry("Ringing", 0, 0, BusylightDefaults.default_ringing_blue, out isReadonly);
          SetPropertyField<BusylightColor>("Ringing", ref _ringing, val);
          SetPropertyField<bool>("RO_Ringing", ref _ro_Ringing, isReadonly);
        }
        return _ringing; 
      }
      set 
      {
        if (!RO_Ringing)
        {
          SaveColorToRegistry("Ringing", value); 
          SetPropertyField<BusylightColor>("Ringing", ref _ringing, value);
        }
      }
    }

    /// <summary>
    /// Same null-triggered load, for NewIM.
    /// </summary>
    internal bool RO_NewIM
    {
      get
      {
        if (_newIM == null)
          _ = NewIM;
        return _ro_NewIM;
      }
      private set
      {
        if (value)
        {
          if (!_ro_NewIM)
            _ro_NewIM = value;
        }
      }
    }
    internal BusylightColor NewIM
    {
      get 
      {
        if (_newIM == null)
        {
          bool isReadonly;
          // The fallback shares the IM alert blue default, default_IMAlert_blue.
          BusylightColor val = ReadColorFromRegistry("NewIM", 0, 0, BusylightDefaults.default_IMAlert_blue, out isReadonly);
          SetPropertyField<BusylightColor>("NewIM", ref _newIM, val);
          SetPropertyField<bool>("RO_NewIM", ref _ro_NewIM, isReadonly);
        }
        return _newIM; 
      }
      set 
      {
        if (!RO_NewIM)
        {
          SaveColorToRegistry("NewIM", value);
          SetPropertyField<BusylightColor>("NewIM", ref _newIM, value);
        }
      }
    }

    /// <summary>
    /// Loads Away before reporting its flag.
    /// </summary>
    internal bool RO_Away
    {
      get
      {
        if (_away == null)
          _ = Away;
        return _ro_Away;
      }
      private set
      {
        if (value)
        {
          if (!_ro_Away)
            _ro_Away = value;
        }
      }
    }
    internal BusylightColor Away
    {
      get 
      {
        if (_away == null)
        {
          bool isReadonly;
          // Red and green fallbacks are mixed, and blue is 0.
          BusylightColor val = ReadColorFromRegistry("Away", BusylightDefaults.default_away_red, BusylightDefaults.default_away_green, 0, out isReadonly);
          SetPropertyField<BusylightColor>("Away", ref _away, val);
          SetPropertyField<bool>("RO_Away", ref _ro_Away, isReadonly);
        }
        return _away; 
      }
      set 
      {
        if (!RO_Away)
        {
          SaveColorToRegistry("Away", value);
          SetPropertyField<BusylightColor>("Away", ref _away, value);
        }
      }
    }

    /// <summary>
    /// Reads DoNotDisturb first when nothing is cached.
    /// </summary>
    internal bool RO_DoNotDisturb
    {
      get 
      {
        if (_doNotDisturb == null)
          _ = DoNotDisturb;
        return _ro_DoNotDisturb;
      }
      private set
      {
        if (value)
        {
          if (!_ro_DoNotDisturb)
            _ro_DoNotDisturb = value;
        }
      }
    }
    internal BusylightColor DoNotDisturb
    {
      get 
      {
        if (_doNotDisturb == null)
        {
          bool isReadonly;
          // All three channels have their own default_dnd_purple fallbacks.
          BusylightColor val = ReadColorFromRegistry("DoNotDisturb", BusylightDefaults.default_dnd_purple_red, BusylightDefaults.default_dnd_purple_green, BusylightDefaults.default_dnd_purple_blue, out isReadonly);
          SetPropertyField<BusylightColor>("DoNotDisturb", ref _doNotDisturb, val);
          SetPropertyField<bool>("RO_DoNotDisturb", ref _ro_DoNotDisturb, isReadonly);
        }
        return _doNotDisturb; 
      }
      set 
      {
        if (!RO_DoNotDisturb)
        {
          SaveColorToRegistry("DoNotDisturb", value);
          SetPropertyField<BusylightColor>("DoNotDisturb", ref _doNotDisturb, value);
        }
      }
    }

    /// <summary>
    /// Forces the BusyInCallSequence color load; this flag covers only the three channels, not the
    /// steps.
    /// </summary>
    internal bool RO_BusyInCallSequence
    {
      get
      {
        if (_busyInCallSequence == null)
          _ = BusyInCallSequence;
        return _ro_BusyInCallSequence;
      }
      private set
      {
        if (value)
        {
          if (!_ro_BusyInCallSequence)
            _ro_BusyInCallSequence = value;
        }
      }
    }
    /// <summary>
    /// This color's section also holds the seven steps that BusyInCallSequence_Steps reads.
    /// </summary>
    internal BusylightColor BusyInCallSequence
    { 
      get
      { 
        if (_busyInCallSequence == null)
        {
          bool isReadonly;
          // The fallback is red only, from default_busyincall_red.
          BusylightColor val = ReadColorFromRegistry("BusyInCallSequence", BusylightDefaults.default_busyincall_red, 0, 0, out isReadonly);
          SetPropertyField<BusylightColor>("BusyInCallSequence", ref _busyInCallSequence, val);
          SetPropertyField<bool>("RO_BusyInCallSequence", ref _ro_BusyInCallSequence, isReadonly);
        }
        return _busyInCallSequence; 
      }
      set 
      {
        // Writes only the channels; the steps stored in the same section are left as they were.
        if (!RO_BusyInCallSequence)
        {
          SaveColorToRegistry("BusyInCallSequence", value);
          SetPropertyField<BusylightColor>("BusyInCallSequence", ref _busyInCallSequence, value);
        }
      }
    }

    /// <summary>
    /// Loads In_A_Meeting when its color cache is null.
    /// </summary>
    internal bool RO_In_A_Meeting
    {
      get
      {
        if (_in_A_Meeting == null)
          _ = In_A_Meeting;
        return _ro_In_A_Meeting;
      }
      private set
      {
        if (value)
        {
          if (!_ro_In_A_Meeting)
            _ro_In_A_Meeting = value;
        }
      }
    }
    internal BusylightColor In_A_Meeting
    {
      get 
      {
        if (_in_A_Meeting == null)
        {
          bool isReadonly;
          // Each channel has its own default_meeting fallback.
          BusylightColor val = ReadColorFromRegistry("In_A_Meeting", BusylightDefaults.default_meeting_red, BusylightDefaults.default_meeting_green, BusylightDefaults.default_meeting_blue, out isReadonly);
          SetPropertyField<BusylightColor>("In_A_Meeting", ref _in_A_Meeting, val);
          SetPropertyField<bool>("RO_In_A_Meeting", ref _ro_In_A_Meeting, isReadonly);
        }
        return _in_A_Meeting; 
      }
      set 
      {
        if (!RO_In_A_Meeting)
        {
          SaveColorToRegistry("In_A_Meeting", value);
          SetPropertyField<BusylightColor>("In_A_Meeting", ref _in_A_Meeting, value);
        }
      }
    }

    /// <summary>
    /// Reads SMSTextMessage on first query of this flag.
    /// </summary>
    internal bool RO_SMSTextMessage
    {
      get
      {
        if (_smsTextMessage == null)
          _ = SMSTextMessage;
        return _ro_SMSTextMessage;
      }
      private set
      {
        if (value)
        {
          if (!_ro_SMSTextMessage)
            _ro_SMSTextMessage = value;
        }
      }
    }
    internal BusylightColor SMSTextMessage
    { 
      get 
      {
        if (_smsTextMessage == null)
        {
          bool isReadonly;
          // Red and green fallbacks from default_sms, with blue at 0.
          BusylightColor val = ReadColorFromRegistry("SMSTextMessage", BusylightDefaults.default_sms_red, BusylightDefaults.default_sms_green, 0, out isReadonly);
          SetPropertyField<BusylightColor>("SMSTextMessage", ref _smsTextMessage, val);
          SetPropertyField<bool>("RO_SMSTextMessage", ref _ro_SMSTextMessage, isReadonly);
        }
        return _smsTextMessage; 
      }
      set 
      {
        // A read-only section blocks the write, and nothing signals this to the caller.
        if (!RO_SMSTextMessage)
        {
          SaveColorToRegistry("SMSTextMessage", value);
          SetPropertyField<BusylightColor>("SMSTextMessage", ref _smsTextMessage, value);
        }
      }
    }

    /// <summary>
    /// This flag reflects the seven steps only; the color's read-only state is tracked separately
    /// in RO_BusyInCallSequence.
    /// </summary>
    internal bool RO_BusyInCallSequence_Steps
    {
      get
      {
        if (_busyInCallSequence_Steps == null)
          _ = BusyInCallSequence_Steps;
        return _ro_BusyInCallSequence_Steps;
      }
      private set
      {
        if (value)
        {
          if (!_ro_BusyInCallSequence_Steps)
            _ro_BusyInCallSequence_Steps = value;
        }
      }
    }
    /// <summary>
    /// Loading the steps first reads the BusyInCallSequence color property, so the first access can
    /// raise events for that color too.
    /// </summary>
    internal PulseSequence BusyInCallSequence_Steps
    { 
      get
      {
        if (_busyInCallSequence_Steps == null)
        {
          bool isReadonly;
          // The sequence keeps a reference to the color object cached at load time; assigning
          // BusyInCallSequence later replaces the cache but not this reference.
          PulseSequence val = ReadPulseSequenceFromRegistry("BusyInCallSequence", BusyInCallSequence, out isReadonly);
          SetPropertyField<PulseSequence>("BusyInCallSequence_Steps", ref _busyInCallSequence_Steps, val);
          SetPropertyField<bool>("RO_BusyInCallSequence_Steps", ref _ro_BusyInCallSequence_Steps, isReadonly);
        }
        return _busyInCallSequence_Steps; 
      }
      set 
      {
        // Steps are written only when the steps themselves are not read-only, whatever the color's
        // flag says.
        if (!RO_BusyInCallSequence_Steps)
        {
          // value must be non-null, because its steps are read for saving; its Color is not
          // written.
          SavePulseSequenceToRegistry("BusyInCallSequence", value);
          SetPropertyField<PulseSequence>("BusyInCallSequence_Steps", ref _busyInCallSequence_Steps, value);
        }
      }
    }

    /// <summary>
    /// Forces the In_A_Meeting_Steps load when nothing is cached.
    /// </summary>
    internal bool RO_In_A_Meeting_Steps
    {
      get
      {
        if (_in_A_Meeting_Steps == null)
          _ = In_A_Meeting_Steps;
        return _ro_In_A_Meeting_Steps;
      }
      private set
      {
        if (value)
        {
          if (!_ro_In_A_Meeting_Steps)
            _ro_In_A_Meeting_Steps = value;
        }
      }
    }
    /// <summary>
    /// Reads the In_A_Meeting color first, then the steps from the same section.
    /// </summary>
    internal PulseSequence In_A_Meeting_Steps
    { 
      get
      {
        if (_in_A_Meeting_Steps == null)
        {
          bool isReadonly;
          // This goes through the three-argument overload, so missing meeting steps fall back to
          // the BusyInCall step defaults.
          PulseSequence val = ReadPulseSequenceFromRegistry("In_A_Meeting", In_A_Meeting, out isReadonly);
          SetPropertyField<PulseSequence>("In_A_Meeting_Steps", ref _in_A_Meeting_Steps, val);
          SetPropertyField<bool>("RO_In_A_Meeting_Steps", ref _ro_In_A_Meeting_Steps, isReadonly);
        }
        return _in_A_Meeting_Steps; 
      }
      set 
      {
        if (!RO_In_A_Meeting_Steps)
        {
          // Saves only Step1 to Step7 under In_A_Meeting; the meeting color keeps its own setter.
          SavePulseSequenceToRegistry("In_A_Meeting", value);
          SetPropertyField<PulseSequence>("In_A_Meeting_Steps", ref _in_A_Meeting_Steps, value);
        }
      }
    }

  }
}
