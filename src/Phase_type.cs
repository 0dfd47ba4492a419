// The phases Main switches on. Init is first, so a new Main starts in it.
public enum Phase_type {

    Init,
    Title,
    Title_Start,
    Stage_Idle,
    Stage_Move_Up,
    Stage_Move_Left,
    Stage_Move_Right,
    Stage_Obstacles,
    Stage_Next,
    Stage_Poop,
    GameOver,
    Ending,
    Reset,
    Settings,
    NotEnoughAP,
    Wait_Purchase,
    Wait_WatchAd,
    Wait_RestorePurchase,
    Wait_Facebook,
    Wait_Rate,
    Message
}
