/*
 * Runs the settings popup: two sliders preview music and sound volume live, and a row of language
 * buttons picks a pending language. OnEnable loads the saved volumes, stored as 0 to 100, into the
 * 0 to 1 sliders and selects the saved language. Update pushes slider values to the audio every
 * frame and plays a test sound when the sound slider moves. OK saves volumes and language, loading
 * scene 2 if the language changed. Close reapplies the saved volumes and drops the pending
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : BaseUIForm
{
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_Closed", delegate (GameObject p)
        {
            // Update has been applying unsaved slider values, so closing reapplies the stored
            // volumes, scaled back to 0 to 1, before the form closes.
            Game.Instance.Audio.SetMusicVolume(Game.Instance.PlayerData.MusicVolume / 100f);
            Game.Instance.Audio.SetSoundVolume(Game.Instance.PlayerData.SoundVolume / 100f);
            UIManager.GetInstanes().CloseUIForms(Const.UI_UISetting);
            Game.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_OK", delegate (GameObject p)
        {
            // Volumes are stored as whole numbers from 0 to 100; the cast truncates, so a slider
            // at 0.456 saves 45.
            Game.Instance.PlayerData.MusicVolume = (int)(MusicVolume.GetComponent<Slider>().value * 100);
            Game.Instance.PlayerData.SoundVolume = (int)(SoundVolume.GetComponent<Slider>().value * 100);
            Game.Instance.Audio.SetMusicVolume(MusicVolume.GetComponent<Slider>().value);
            Game.Instance.Audio.SetSoundVolume(SoundVolume.GetComponent<Slider>().value);
            // A changed language is saved and scene 2 is loaded instead of closing the form; an
            // unchanged one just closes it.
            if (language_selet != Game.Instance.PlayerData.Language)
            {
                Game.Instance.PlayerData.Language = language_selet;
                Game.Instance.LoadScene(2); 
            }
            else
            {
                UIManager.GetInstanes().CloseUIForms(Const.UI_UISetting);
            }
            Game.Instance.Audio.PlaySound("button");
        });
        // Each language button only sets the pending choice; nothing is stored until OK.
        RigisterButtonObjectEvent("btn_cn", delegate (GameObject p)
        {
            language_selet = Enum_Language.cn;
        });
        RigisterButtonObjectEvent("btn_en", delegate (GameObject p)
        {
            language_selet = Enum_Language.en;
        });
        RigisterButtonObjectEvent("btn_tw", delegate (GameObject p)
        {
            language_selet = Enum_Language.tw;
        });
        RigisterButtonObjectEvent("btn_es", delegate (GameObject p)
        {
            language_selet = Enum_Language.es;
        });
        RigisterButtonObjectEvent("btn_de", delegate (GameObject p)
        {
            language_selet = Enum_Language.de;
        });
        RigisterButtonObjectEvent("btn_fr", delegate (GameObject p)
        {
            language_selet = Enum_Language.fr;
        });
        RigisterButtonObjectEvent("btn_pt", delegate (GameObject p)
        {
            language_selet = Enum_Language.pt;
        });
        RigisterButtonObjectEvent("btn_kp", delegate (GameObject p)
        {
            language_selet = Enum_Language.kp;
        });
        RigisterButtonObjectEvent("btn_jp", delegate (GameObject p)
        {
            language_selet = Enum_Language.jp;
        });
        RigisterButtonObjectEvent("btn_ru", delegate (GameObject p)
        {
            language_selet = Enum_Language.ru;
        });
        RigisterButtonObjectEvent("btn_ae", delegate (GameObject p)
        {
            language_selet = Enum_Language.ae;
        });
        RigisterButtonObjectEvent("btn_it", delegate (GameObject p)
        {
            language_selet = Enum_Language.it;
        });

    }

    /// <summary>
    /// Pending language, reset to the saved one in each OnEnable.
    /// </summary>
    Enum_Language language_selet;

    public Transform MusicVolume;
    public Transform SoundVolume;

    private void OnEnable()
    {
        MusicVolume.GetComponent<Slider>().value = Game.Instance.PlayerData.MusicVolume / 100f;
        SoundVolume.GetComponent<Slider>().value = Game.Instance.PlayerData.SoundVolume / 100f;
        // Baseline for the sound-change check in Update.
        lastSound = SoundVolume.GetComponent<Slider>().value;
        language_selet = Game.Instance.PlayerData.Language;
        // Turns on the toggle for the saved language; a value outside these cases returns without
        // selecting any.
        switch (language_selet)
        {
            case Enum_Language.cn:
                UnityHelps.FindTheChild(gameObject, "btn_cn").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.en:
                UnityHelps.FindTheChild(gameObject, "btn_en").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.tw:
                UnityHelps.FindTheChild(gameObject, "btn_tw").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.es:
                UnityHelps.FindTheChild(gameObject, "btn_es").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.de:
                UnityHelps.FindTheChild(gameObject, "btn_de").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.fr:
                UnityHelps.FindTheChild(gameObject, "btn_fr").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.pt:
                UnityHelps.FindTheChild(gameObject, "btn_pt").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.kp:
                UnityHelps.FindTheChild(gameObject, "btn_kp").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.jp:
                UnityHelps.FindTheChild(gameObject, "btn_jp").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.ru:
                UnityHelps.FindTheChild(gameObject, "btn_ru").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.ae:
                UnityHelps.FindTheChild(gameObject, "btn_ae").GetComponent<Toggle>().isOn = true;
                break;
            case Enum_Language.it:
                UnityHelps.FindTheChild(gameObject, "btn_it").GetComponent<Toggle>().isOn = true;
                break;
            default:
                return;
        }
    }

    private void Update()
    {
        // Every 30 frames the sound slider is compared with its value at the previous check, and a
        // change of more than 0.05 plays the Undo sound.
        n++;
        if (n >= 30)
        {
            n = 0;
            if (Mathf.Abs(SoundVolume.GetComponent<Slider>().value - lastSound) > 0.05)
            {
                Game.Instance.Audio.PlaySound("Undo");
            }
            lastSound = SoundVolume.GetComponent<Slider>().value;
        }
        // Applied every frame, so moving a slider changes the volume at once, before OK.
        Game.Instance.Audio.SetMusicVolume(MusicVolume.GetComponent<Slider>().value);
        Game.Instance.Audio.SetSoundVolume(SoundVolume.GetComponent<Slider>().value);
    }
    /// <summary>
    /// Sound slider value at the last 30-frame check.
    /// </summary>
    float lastSound;
    /// <summary>
    /// Frame counter for that check, wrapping to 0 at 30.
    /// </summary>
    int n;
}
