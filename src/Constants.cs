/*
 * Holds the numbers and strings that the game's other classes share: save-data settings and bit
 * masks, shader and shader property names, resource folders and scene object names, menu text, and
 * sizes for laying out the hex grid. Classes read them as Constants.NAME, so changing a value here
 * changes it for every user at once. For example, HexController builds each cell's material from
 * HEX_SHADER_NAME and then pushes colours, textures and border flags through the HEX_SHADER_
 * property names. FloatyLock builds its sprite path by joining a menu folder with an asset name.
 */
using UnityEngine;

//This rather large class holds all the constants that are used in the application, this is done to remove any magic numbers or strings from the classes themselves
public static class Constants
{
    public const int SAVE_MANAGER_CURRENT_VERSION = 16;
    public const bool SAVE_MANAGER_EVENT_ACTIVE = false;
    public const int SAVE_MANAGER_CURRENT_LEVEL_COUNT = 204;
    public const string SAVE_MANAGER_FILE_NAME = "/HexSearchSaveFile.sav";
    public const int SAVE_MANAGER_LEVEL_STARTING_POINT = 32;
    //Decimal is 4278190080
    public const uint SAVE_MANAGER_UINT_FIRST_BYTE = 0xFF000000;
    //Decimal is 16711680
    public const uint SAVE_MANAGER_UINT_SECOND_BYTE = 0x00FF0000;
    //Decimal is 65280
    public const uint SAVE_MANAGER_UINT_THIRD_BYTE = 0x0000FF00;
    //Decimal is 255
    public const uint SAVE_MANAGER_UINT_FOURTH_BYTE = 0x000000FF;
    //Decimal is 65280
    public const ushort SAVE_MANAGER_USHORT_FIRST_BYTE = 0xFF00;
    //Decimal is 255
    public const ushort SAVE_MANAGER_USHORT_SECOND_BYTE = 0x00FF;
    //Decimal is 32768
    public static readonly ushort[] SAVE_MANAGER_LEVEL_BITS = { 0x8000, 0x4000, 0x2000, 0x1000, 0x0800, 0x0400, 0x0200, 0x0100, 0x0080, 0x0040, 0x0020, 0x0010, 0x0008, 0x0004, 0x0002, 0x0001 };
    /// <summary>
    /// These six positions are all distinct (4, 5, 6, 11, 12, 15), so no two settings share a slot.
    /// </summary>
    public const int SAVE_MANAGER_SOUND_ON_LOCATION = 4;
    public const int SAVE_MANAGER_MUSIC_ON_LOCATION = 5;
    public const int SAVE_MANAGER_GRID_ON_TOP_LOCATION = 6;
    public const int SAVE_MANAGER_ADS_DISABLED_LOCATION = 11;
    public const int SAVE_MANAGER_TUTORIAL_COMPLETED_LOCATION = 12;
    public const int SAVE_MANAGER_ZEROS_START_LOCATION = 15;

    /// <summary>
    /// HexController creates one new Material from this shader in every cell's Awake. Shader.Find
    /// returns null when the shader is not part of the build, so this name must match the shader's
    /// declared path exactly.
    /// </summary>
    public const string HEX_SHADER_NAME = "Unlit/HexShader";
    /// <summary>
    /// HexController sets this texture to the cell's incomplete or complete background image,
    /// depending on LevelComplete.
    /// </summary>
    public const string HEX_SHADER_BACKGROUND = "_BackgroundTex";
    public const string HEX_SHADER_BORDER_COLOUR = "_BorderColour";
    /// <summary>
    /// UpdateCell writes this colour and then reads its alpha back: at 0.5 or below, the whole cell
    /// object is deactivated. While a hint is blinking, Update switches it between the hint colour
    /// and the normal colour.
    /// </summary>
    public const string HEX_SHADER_BACKGROUND_COLOUR = "_BackColour";
    /// <summary>
    /// Each of these six properties receives its own BorderStates flag ANDed with the cell's border
    /// state. A value of 0 means no border on that side, and any non-zero value means draw it. A
    /// side gets the flag when there is no neighbour there, or when the neighbour reports a
    /// different BorderLayer; a selected cell always reports BORDER_HARD.
    /// </summary>
    public const string HEX_SHADER_TOPBORDER_STATE = "_TopBorder";
    public const string HEX_SHADER_TOPRIGHTBORDER_STATE = "_TopRightBorder";
    public const string HEX_SHADER_BOTTOMRIGHTBORDER_STATE = "_BottomRightBorder";
    public const string HEX_SHADER_BOTTOMBORDER_STATE = "_BottomBorder";
    public const string HEX_SHADER_BOTTOMLEFTBORDER_STATE = "_BottomLeftBorder";
    public const string HEX_SHADER_TOPLEFTBORDER_STATE = "_TopLeftBorder";

    /// <summary>
    /// None of the shader and property names from here to FIXED_TEXT_SHADER_NAME is used by the
    /// cell or lock code. They still have to match their shaders exactly.
    /// </summary>
    public const string BLUR_SHADER_NAME = "Unlit/BlurShader";
    public const string BLUR_SHADER_WIDTH = "_Width";
    public const string BLUR_SHADER_HEIGHT = "_Height";

    public const string SPRITE_PASSTHROUGH_SHADER_NAME = "Unlit/SpritePassthrough";
    public const string SPRITE_PASSTHROUGH_SHADER_TEXTURE = "_PassthroughTex";

    public const string BACKGROUND_SHADER_NAME = "Unlit/BackgroundShader";
    public const string BACKGROUND_SHADER_SCREEN_WIDTH = "_ScreenWidth";
    /// <summary>
    /// This is the same property name as the hex shader's background colour.
    /// </summary>
    public const string BACKGROUND_SHADER_BACKGROUND_COLOUR = "_BackColour";

    public const string FIXED_TEXT_SHADER_NAME = "GUI/FixedTextShader";

    /// <summary>
    /// This is the font size of each cell's letter TextMesh. That text sits on a child object at z
    /// -0.1, so it is drawn in front of the hex, and its scale is set from the constant below.
    /// </summary>
    public const int HEX_CONTROLLER_TEXT_RENDERER_FONT_SIZE = 100;
    public const float HEX_CONTROLLER_TEXT_RENDERER_SCALE = 1.0f;
    /// <summary>
    /// This suffix is appended to the cell object's name to name its text child. A cell named Hex_3
    /// gets a child named Hex_3_child.
    /// </summary>
    public const string HEX_CONTROLLER_TEXT_RENDERER_NAME = "_child";
    /// <summary>
    /// UpdateCell marks a cell unselectable when its text equals this string. GetIsBeingTouched
    /// then returns false for it, even when the touch point lies inside its collider.
    /// </summary>
    public const string HEX_CONTROLLER_UNSELECTABLE_TEXT = "!";

    public const int HEX_WORD_TEXT_RENDERER_FONT_SIZE = 50;

    /// <summary>
    /// This has the same value as HEX_CONTROLLER_TEXT_RENDERER_NAME but is a separate constant, so
    /// changing one leaves the other as it is.
    /// </summary>
    public const string HEX_WORD_TEXT_RENDERER_NAME = "_child";

    public const float CAMERA_MANAGER_MUST_BE_ON_SCREEN_X = 2.8f;
    public const float CAMERA_MANAGER_MUST_BE_ON_SCREEN_Y = 5.0f;

    public const float HEX_GRID_DEFAULT_SCALE = 0.3f;
    public const float HEX_GRID_ADDITIONAL_HEX_LENGTH = 0.75f;

    public const string MENU_MANAGER_MAIN_MENU_NAME = "MainMenu";
    public const string MENU_MANAGER_GAME_MENU_NAME = "Game";
    public const string MENU_MANAGER_HINT_MENU_NAME = "Hint";
    public const string MENU_MANAGER_PURCHASE_MENU_NAME = "Purchase";
    public const string MENU_MANAGER_WORLD_ACTIVATOR_NAME = "World";
    public const string MENU_MANAGER_WORLD_LEFT_ACTIVATOR_NAME = "WorldLeft";
    public const string MENU_MANAGER_WORLD_RIGHT_ACTIVATOR_NAME = "WorldRight";
    /// <summary>
    /// These folder strings end with a slash so that a name can be appended directly. FloatyLock
    /// joins MENU_ASSETS_LOCATION and LOCK_NAME into TEXTURES/MENU_ASSETS/LOCK and passes that to
    /// Resources.Load, which takes paths relative to a Resources folder and without a file
    /// extension.
    /// </summary>
    public const string MENU_MANAGER_MENU_LOCATION = "MENUS/";
    public const string MENU_MANAGER_WORLD_LOCATION = "WORLDS/";
    public const string MENU_MANAGER_BLUR_LOCATION = "BLURRED/";
    public const string MENU_MANAGER_LEVELS_LOCATION = "LEVELS/";
    public const string MENU_MANAGER_PRESSED_BUTTON_LOCATION = "TEXTURES/BUTTONS/PRESSED/";
    public const string MENU_MANAGER_UNPRESSED_BUTTON_LOCATION = "TEXTURES/BUTTONS/UNPRESSED/";
    public const string MENU_MANAGER_LEVEL_COMPLETE_LOCATION = "TEXTURES/LEVEL_COMPLETE/";
    public const string MENU_MANAGER_LEVEL_INCOMPLETE_LOCATION = "TEXTURES/LEVEL_INCOMPLETE/";
    public const string MENU_MANAGER_MENU_ASSETS_LOCATION = "TEXTURES/MENU_ASSETS/";
    public const string MENU_MANAGER_LEVEL_BUTTON_NAME = "LEVEL";
    /// <summary>
    /// This must match a sprite asset's file name inside the menu assets folder, or the lock's
    /// Resources.Load finds nothing and the lock draws no sprite.
    /// </summary>
    public const string MENU_MANAGER_LOCK_NAME = "LOCK";
    public const string MENU_MANAGER_DISABLE_MESSAGE = "DisableButtons";
    public const float MENU_MANAGER_TEXT_SCALE = 0.1f;
    public const float LEVEL_BUTTON_THUMBNAIL_SIZE = 0.9f;
    public const string LEVEL_BUTTON_THUMBNAIL_TEXT = "_Thumbnail";
    /// <summary>
    /// This holds the same value as MENU_MANAGER_MAIN_MENU_NAME but is kept separate, so the two
    /// can diverge.
    /// </summary>
    public const string MENU_MANAGER_MAIN_MENU_OBJECT_NAME = "MainMenu";
    public const string MENU_MANAGER_ABOUT_OBJECT_NAME = "About";
    public const string MENU_MANAGER_OPTIONS_OBJECT_NAME = "Options";
    public const string MENU_MANAGER_WORLD_SLIDER_CONTAINER_OBJECT_NAME = "WorldSliderContainer";
    public const string MENU_MANAGER_WORLD_SLIDER_OBJECT_NAME = "WorldSlider";
    public const string MENU_MANAGER_WORLD_OBJECT_NAME = "World_";
    public const string MENU_MANAGER_EVENT_OBJECT_NAME = "EventWorld";
    public const string MENU_MANAGER_GAME_SCREEN_OBJECT_NAME = "GameScreen";
    public const string MENU_MANAGER_BUTTON_OBJECT_NAME = "Button";
    public const string MENU_MANAGER_FLOATYLOCK_OBJECT_NAME = "FloatyLock_";
    public const string MENU_MANAGER_WORLD_TEXT = "World ";
    public const string MENU_MANAGER_END_SCREEN_TITLE_TEXT = "Thank You";
    public const string MENU_MANAGER_END_SCREEN_TEXT_1 = "Congratulations!";
    public const string MENU_MANAGER_END_SCREEN_TEXT_2 = "You have cleared every level";
    public const string MENU_MANAGER_END_SCREEN_TEXT_3 = "that is currently available!";
    public const string MENU_MANAGER_EVENT_TEXT = "Halloween";
    public const string MENU_MANAGER_OPTIONS_TEXT = "Options";
    public const string MENU_MANAGER_OPTIONS_MUSIC_TEXT = "Music:";
    public const string MENU_MANAGER_OPTIONS_SOUND_TEXT = "Sounds:";
    public const string MENU_MANAGER_OPTIONS_GRID_TEXT = "Grid Orientation:";
    public const string MENU_MANAGER_ABOUT_TEXT = "About";
    public const string MENU_MANAGER_ABOUT_COMPANY_TEXT = "Sample Studio";
    public const string MENU_MANAGER_ABOUT_RALBEREN_TEXT = "Jordan Lee";
    public const string MENU_MANAGER_ABOUT_RALBEREN_TITLE_TEXT = " - Artist";
    public const string MENU_MANAGER_ABOUT_BRIROTO_TEXT = "Sam Taylor";
    public const string MENU_MANAGER_ABOUT_BRIROTO_TITLE_TEXT = " - Programmer";
    public const string MENU_MANAGER_ABOUT_ENVATO_TEXT = "Envato Market";
    public const string MENU_MANAGER_ABOUT_ENVATO_MUSIC_TEXT = "Music";
    public const string MENU_MANAGER_ABOUT_ENVATO_SOUND_TEXT = "Sounds";
    public const string MENU_MANAGER_ABOUT_ENVATO_USER_1_TEXT = " - SampleComposer";
    public const string MENU_MANAGER_ABOUT_ENVATO_USER_2_TEXT = " - SampleTunes";
    public const string MENU_MANAGER_ABOUT_ENVATO_USER_3_TEXT = " - SampleAudio";
    public const string MENU_MANAGER_ABOUT_ENVATO_USER_4_TEXT = " - sample_fx";
    public const string MENU_MANAGER_ABOUT_FIND_US_TEXT = "Find Us Online";
    public const string MENU_MANAGER_ABOUT_WEBSITE_TEXT = "https://www.studio.example";
    public const string MENU_MANAGER_ABOUT_KOFI_TEXT = "https://donate.studio.example";
    public const string MENU_MANAGER_HINT_TITLE_TEXT = "Get a hint?";
    /// <summary>
    /// The \n sequences break the text onto separate lines when it is shown.
    /// </summary>
    public const string MENU_MANAGER_HINT_BODY_TEXT = "Would you like\nto watch an ad\nto get a hint?";
    public const string MENU_MANAGER_PURCHASE_TITLE_TEXT = "Disable Ads";
    /// <summary>
    /// This part ends with a space and the second part begins with a line break, so with a price
    /// placed between them they read as one sentence over two lines.
    /// </summary>
    public const string MENU_MANAGER_PURCHASE_BODY_FIRST_TEXT = "Would you like\nto spend ";
    public const string MENU_MANAGER_PURCHASE_BODY_PRICE_TEXT = "{PRICE}";
    public const string MENU_MANAGER_PURCHASE_BODY_SECOND_TEXT = "\nto disable ads?";
    public const string MENU_MANAGER_PINCH_TUTORIAL_TEXT = "Use two fingers to\nzoom or pan";
    public const float MENU_MANAGER_POPUP_SCALE = 0.09625f;

    public const string HEX_GRID_MANAGER_LEVEL_OBJECT_NAME = "Level";
    public const string HEX_GRID_MANAGER_GRID_OBJECT_NAME = "Grid";
    public const string HEX_GRID_MANAGER_WORDS_OBJECT_NAME = "Words";
    public const string HEX_GRID_MANAGER_NAME_OBJECT_NAME = "Name";
    public const string HEX_GRID_MANAGER_BACK_OBJECT_NAME = "Back";
    public const string HEX_GRID_MANAGER_HINT_OBJECT_NAME = "Hint";
    public const string HEX_GRID_MANAGER_HEX_OBJECT_NAME = "Hex_";
    /// <summary>
    /// This equals the square root of 3 divided by 2, the height of a flat-topped regular hexagon
    /// whose corner-to-corner width is 1. That matches the six-point collider HexController builds,
    /// with corners at plus or minus the full half-width on the centre line and at plus or minus
    /// half of it on the top and bottom edges.
    /// </summary>
    public const float HEX_GRID_MANAGER_HEX_HEIGHT = 0.8660254f;
    public const float HEX_GRID_MANAGER_HEX_WIDTH = 1.0f;
    /// <summary>
    /// Flat-topped hexes in neighbouring columns interlock, so each column starts 0.75 of a hex
    /// width after the last. Three columns of width 1 therefore span 1 + 2 × 0.75 = 2.5 units.
    /// </summary>
    public const float HEX_GRID_MANAGER_HEX_WIDTH_ADDITION = 0.75f;
    public const float HEX_GRID_MANAGER_HEX_GRAPHIC_WIDTH = 16.38f;
    public const float HEX_GRID_MANAGER_HEX_GRAPHIC_HEIGHT = 14.18f;
    public const float HEX_GRID_MANAGER_HEX_GRAPHIC_NEIGHBOUR_ALLOWANCE = 1.5f;
    public const float HEX_GRID_MANAGER_HEX_GRAPHIC_HORIZONTAL_VARIANCE_ALLOWANCE = 0.2f;
    public const float HEX_GRID_MANAGER_GRID_PADDING = 0.05f;
    public const float HEX_GRID_MANAGER_EPSILON = 0.0001f;
    public const string HEX_GRID_MANAGER_WORD_OBJECT_NAME = "Word_";
    public const float HEX_GRID_MANAGER_WORDS_HEIGHT = 6.25f;
    public const float HEX_GRID_MANAGER_WORDS_HORIZONTAL_OFFSET = 45.0f;
    public const float HEX_GRID_MANAGER_WORDS_SCALE = 0.056f;
    public const string HEX_GRID_MANAGER_LEVEL_NAME_TEXT_OBJECT_NAME = "Name_Text";
    public const float HEX_GRID_MANAGER_LEVEL_NAME_SPACE_ALLOTTED = 0.1f;
    public const float HEX_GRID_MANAGER_LEVEL_MENU_SPACE_ALLOTTED = 0.15f;
    public const float HEX_GRID_MANAGER_LEVEL_MENU_BODY_SPACE_ALLOTTED = 0.45f;
    public const int HEX_GRID_MANAGER_LEVEL_NAME_TEXT_RENDERER_FONT_SIZE = 60;
    public const float HEX_GRID_MANAGER_LEVEL_NAME_TEXT_RENDERER_LINE_SPACING = 0.8f;
    public const int HEX_GRID_MANAGER_LEVEL_BODY_TEXT_RENDERER_FONT_SIZE = 40;
    public const float HEX_GRID_MANAGER_LEVEL_NAME_SCALE = 0.08f;
    public const float HEX_GRID_MANAGER_HEADING_SCALE = 0.06f;
    public const float HEX_GRID_MANAGER_TEXT_SCALE = 0.05f;
}
