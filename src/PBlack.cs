using UnityEngine;


/// <summary>
/// Full-screen dark panel that GameManager fades in and out between states; its sprite starts dark
/// grey at 0.9 alpha.
/// </summary>
public class PBlack : GuiSingleton<PBlack>
{
    const float DARK    = 0.05F;

    #region components
    [SerializeField]
    public UISprite BlackSprite, GameImage;
    #endregion


    #region colors

    public static Color DarkGrey            { get { return new Color( DARK, DARK, DARK       , 1    ); } }
    public static Color DarkGreyTransparent { get { return new Color( DARK, DARK, DARK       , 0.9F ); } }

    #endregion


    #region methods 

    void Start()
    {
        BlackSprite.color = DarkGreyTransparent;
    }

    #endregion
}
