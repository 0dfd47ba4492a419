/*
 * Holds every image, font and sound the game draws or plays in static fields, so any script
 * reaches them by class name without an instance. The fields with an initializer all get their
 * value in one pass, in declaration order, before the first of them is read. The three plain
 * textures are built in code by Plain, and the others come from Resources.Load. The fields without
 * an initializer, and every slot of the fixed-size arrays, stay null until other code assigns
 * them.
 */
using UnityEngine;                      // Unity

/// <summary>
/// The game's art, fonts and sounds. What Main.FirstSetup and RateHandler read is loaded here from
/// the Resources folder when the class is first used; Main.loader() fills the rest during play.
/// </summary>
public class ResourcesHandler {

    // Plain colours, made in code: black, white and the half-black dim.
    public static Texture2D     tex_black                   = Plain(new Color(0f, 0f, 0f, 1f));
    public static Texture2D     tex_white                   = Plain(new Color(1f, 1f, 1f, 1f));
    /// <summary>
    /// Black at half opacity: drawn over the scene it lets the scene show through at half its
    /// brightness, for example a white pixel under it ends up mid grey.
    /// </summary>
    public static Texture2D     tex_screen                  = Plain(new Color(0f, 0f, 0f, 0.5f));

    /// <summary>
    /// A Resources.Load path is relative to a Resources folder and has no file extension; a path
    /// that matches no asset of the asked type gives null rather than an error.
    /// </summary>
    public static Texture2D     UI_Top                      = Resources.Load<Texture2D>("Images/UI/UI_Top");
    public static Texture2D     UI_Top_bg                   = Resources.Load<Texture2D>("Images/UI/UI_Top_bg");
    public static Texture2D     Time_Bar_green              = Resources.Load<Texture2D>("Images/UI/Time_Bar_green");
    public static Texture2D     Time_Bar_red                = Resources.Load<Texture2D>("Images/UI/Time_Bar_red");

    public static Font          font_bold                   = Resources.Load<Font>("Fonts/font_bold");
    public static Font          font_regular                = Resources.Load<Font>("Fonts/font_regular");

    public static AudioClip     BGM                         = Resources.Load<AudioClip>("BGM/BGM");
    public static AudioClip     GameStart                   = Resources.Load<AudioClip>("SFX/GameStart");
    public static AudioClip     Click_tock                  = Resources.Load<AudioClip>("SFX/Click_tock");
    /// <summary>
    /// No initializer, so these four clips are null until assigned elsewhere.
    /// </summary>
    public static AudioClip     Obstacles;
    public static AudioClip     Poop;
    public static AudioClip     Failed;
    public static AudioClip     Happy;

    public static Sprite        screen                      = Resources.Load<Sprite>("Images/UI/screen");
    public static Sprite        Title                       = Resources.Load<Sprite>("Images/UI/Title");
    public static Sprite        TouchStart                  = Resources.Load<Sprite>("Images/UI/TouchStart");
    public static Sprite        Button_Settings             = Resources.Load<Sprite>("Images/UI/Button_Settings");
    public static Sprite        Button_MoreGames            = Resources.Load<Sprite>("Images/UI/Button_MoreGames");
    public static Sprite        Dialog                      = Resources.Load<Sprite>("Images/UI/Dialog");
    public static Sprite        settings_Music              = Resources.Load<Sprite>("Images/UI/settings_Music");
    public static Sprite        settings_Sound              = Resources.Load<Sprite>("Images/UI/settings_Sound");
    public static Sprite        settings_RestorePurchase    = Resources.Load<Sprite>("Images/UI/settings_RestorePurchase");
    /// <summary>
    /// Two entries, at index 0 and index 1, so a 0 or 1 value can index this array directly.
    /// </summary>
    public static Sprite[]      checkbox                    = { Resources.Load<Sprite>("Images/UI/checkbox_0"),
                                                                Resources.Load<Sprite>("Images/UI/checkbox_1") };
    public static Sprite        Button_Purchase             = Resources.Load<Sprite>("Images/UI/Button_Purchase");
    public static Sprite        Button_WatchAd              = Resources.Load<Sprite>("Images/UI/Button_WatchAd");
    public static Sprite        Todd_not_enough_AP          = Resources.Load<Sprite>("Images/Character/Todd_not_enough_AP");

    /// <summary>
    /// Null until assigned elsewhere, like the clips above.
    /// </summary>
    public static Sprite        Button_Home;
    public static Sprite        Button_Replay;
    public static Sprite        Button_Facebook;

    /// <summary>
    /// Fixed lengths of 4, 2 and 2 frames; every slot is null until assigned, and an index past the
    /// length throws.
    /// </summary>
    public static Sprite[]      Todd_Idle                   = new Sprite[4];
    public static Sprite[]      Todd_Crying                 = new Sprite[2];
    public static Sprite[]      Todd_Happy                  = new Sprite[2];
    public static Sprite        Todd_Poop;

    /// <summary>
    /// Ten entries each; the two-dimensional arrays hold two sprites for each of the ten rows, at
    /// [row, 0] and [row, 1].
    /// </summary>
    public static Sprite[]      BG                          = new Sprite[10];
    public static Sprite[,]     Background_L                = new Sprite[10, 2];
    public static Sprite[,]     Background_R                = new Sprite[10, 2];
    public static Sprite[]      Obstacles_a                 = new Sprite[10];
    public static Sprite[]      Obstacles_b                 = new Sprite[10];
    public static Sprite        Tile_Hor;
    public static Sprite        Tile_Ver;

    /// <summary>
    /// Makes a texture of a single pixel in the given colour, which a draw call can stretch to any
    /// size. SetPixel changes only the copy in memory, and Apply uploads it, so without Apply the
    /// set colour would not show.
    /// </summary>
    static Texture2D Plain(Color clr) {

        Texture2D texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, clr);
        texture.Apply();
        return texture;
    }
}
