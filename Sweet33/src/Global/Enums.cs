/*
 * Shared enumerations and one delegate type used across the game; they hold no logic, so each
 * value's meaning comes from the code that switches on it. Several enums end in _Total, whose
 * value equals the number of members before it and so gives the member count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    /// <summary>
    /// Any method taking a GameContentManager and an object can be bound to this delegate; the
    /// second argument is untyped, so the callee must cast it.
    /// </summary>
    delegate void EventScript(GameContentManager newGcm, object obj);

    enum GameState
    {
        TitleScreen,
        MainGame,
        RoomTransition,
        Locked,
        Battle,
        Ending,
        Intro
    }

    enum DebugState
    {
        PlayerCoords,
        BoundingBoxes,
        HitBoxes,
        TileBoxes,
        TileGrid,
        ObjectInfo,
        SightBoxes,
        LayerBoxes,
        CloseRangeSight,
        /// <summary>
        /// _Total is 9 here, one past CloseRangeSight; a state added above it raises the count.
        /// </summary>
        _Total
    }

    enum TransitionType
    {
        None,
        Scroll,
        FadeBlack,
        FadeWhite,
        VerticalShutter,
        FocusBox
    }

    enum CoordsType
    {
        Pixel,
        Tile
    }

    enum RenderEffectTarget
    {
        StatusBar,
        GameScreen,
        CombinedScreen,
        Upscaled
    }

    enum Sound
    {
        Initial,
        Main,
        Final,
        Special,
        Hurt,
        /// <summary>
        /// _Total is 5, counting Initial through Hurt.
        /// </summary>
        _Total
    }

    enum State
    {
        Normal,
        Stagger,
        Slash
    }

    enum Direction
    {
        /// <summary>
        /// None is -1 so the four real directions keep values 0 through 3 (Down 0, Up 1, Left 2,
        /// Right 3).
        /// </summary>
        None = -1,
        Down,
        Up,
        Left,
        Right,
    }

    public enum ActionState
    {
        Stopped,
        Moving,
        RandomWalking,
        Looking,
        Birth,
        Turning,
        Finishing,
        Special,
        Chasing,
        /// <summary>
        /// _Total is 8, counting Stopped through Chasing.
        /// </summary>
        _Total
    }

    enum GameButton
    {
        Exit,
        Action,
        SubAction,
        Up,
        Down,
        Left,
        Right,
        _Special1,
        _Special2,
        _Key0,
        _Key1,
        _Key2,
        _Key3,
        _Key4,
        _Key5,
        _Key6,
        _Key7,
        _Key8,
        _Key9,
        _KeyMinus,
        _Backspace
    }

    enum ButtonPressType
    {
        Default,
        Single,
        Held,
    }

    enum VelocityType
    {
        Off,
        Linear,
        SimpleSlope,
    }

    enum SoundAction
    {
        /// <summary>
        /// Numbering starts at 1, so the default SoundAction value of 0 matches no member.
        /// </summary>
        Normal = 1,
        Die = 2,
        FireBeam = 3,
        Hurt = 4
    }

    enum PlayerModel
    {
        BOOP,
        BLUMCAT
    }

    enum MenuState
    {
        Battle,
        Talking,
        Options
    }

    enum ContentType
    {
        Texture,
        SoundEffect,
        Music,
    }
}
