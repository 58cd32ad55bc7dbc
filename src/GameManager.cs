/*
 * Runs the game's flow. A startup coroutine wires the player and parking checker, registers a
 * state machine whose states each pair a GUI panel with optional enter, update and exit steps,
 * builds the per-level settings table, then enters the splash screen. Update only ticks the state
 * machine, so all per-frame round logic lives in those state steps. A round goes from countdown
 * (load the map, reset objects, fire the level's start action) to play, where time accumulates.
 * Parking then ends it with scoring, while a failure ends it with the fail panel. Scoring reads
 * the shared RoundTime, the player's fuel use and the current level's settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GameManager : BetterMonoBehaviourSingleton<GameManager>
{

    #region params and props

    /// <summary>
    /// Layer masks, not layer indices: 512 is 1&lt;&lt;9 and 1024 is 1&lt;&lt;10, and
    /// ColliderIsPlayer ORs them so a collider on either layer counts as the player.
    /// </summary>
    public const int LM_PLAYER_CONVEX = 512;
    public const int LM_PLAYER_MESH = 1024;

    /// <summary>
    /// Assigned in the inspector; each Play method below drives one of these sources.
    /// </summary>
    [SerializeField]
    AudioSource _dingAudioSource, _countdownAudioSource, _moneyAudioSource, _collisionAudioSource, _rcsAudioSource,
        _errorAudioSource;
    /// <summary>
    /// Null until Start builds it after its end-of-frame waits, and indexed by level number minus
    /// one.
    /// </summary>
    LevelMetaData[] _allLevelMetaData;

    /// <summary>
    /// Written by RoundEnd_Enter with the score already multiplied by 1000; the highscore submit
    /// panel truncates it to an int when posting.
    /// </summary>
    public float RoundScore;

    #region props

    /// <summary>
    /// Has no registered states until Start fills them in, just before the level table is built.
    /// </summary>
    public StateMachine<GameStates> GameState = new StateMachine<GameStates>();
    /// <summary>
    /// Reset to zero on countdown entry and grown only while the Round state updates, so countdown
    /// and pause time are not counted.
    /// </summary>
    public float RoundTime { get; private set; }

    public LevelMetaData CurrentLevelMetaData
    {
        // Level numbers are 1-based, so level 1 reads element 0; a number of zero or past the
        // table's end throws IndexOutOfRangeException.
        get { return _allLevelMetaData[PLevels.I.CurrentLevelIndex-1]; }
    }
    #endregion
    #endregion


    #region core methods

    IEnumerator Start()
    {
        // Waiting past two frame ends lets other components finish their own Start before their
        // singletons are used here.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Player.I.ControlleeChanged += OnControlleeChanged;
        // The handler is attached on the line above first, so a change event raised by this call
        // also reaches OnControlleeChanged.
        Player.I.SetControllee( Searcher.FindInterfaceNoNull<IControllable>() );
        ParkingChecker.I.SetParkee( Player.I.Controllee.TransformComponent );

        ParkingChecker.I.Parked += Parked;

        // Called directly, outside any state, to begin in the round-off condition: player, camera
        // and parking checker disabled, RCS sound stopped, black panel shown.
        Round_Exit();
        PSettings.PT.FadePanelIn();

        //States
        GameState.StateChange += OnStateChange;

        // Each GuiState takes the panel shown in that state plus optional enter, update and exit
        // steps, where null means no step.
        GameState[GameStates.Splash              ] = new GuiState( PSplash.PT          , Splash_Enter              , null                   , null );
        GameState[GameStates.HighscoreSubmit     ] = new GuiState( PHighscoreSubmit.PT , null                       , null                   , null );
        GameState[GameStates.HighscoreTable      ] = new GuiState( PHighscoreTable.PT  , null                       , null                   , null );
        GameState[GameStates.Levels              ] = new GuiState( PLevels.PT          , null                       , null                   , null );
        GameState[GameStates.Tutorial            ] = new GuiState( PTutorial.PT        , null                       , null                   , null );
        GameState[GameStates.RoundCountDown      ] = new GuiState( PRoundCountdown.PT  , RoundCountdown_Enter       , RoundCountdown_Update  , RoundCountdown_Exit );
        GameState[GameStates.Round               ] = new GuiState( PHud.PT             , Round_Enter                , Round_Update           , Round_Exit           );
        GameState[GameStates.RoundEnd            ] = new GuiState( PRoundEnd.PT        , RoundEnd_Enter             , null                   , null );
        GameState[GameStates.RoundFail           ] = new GuiState( PRoundFail.PT       , null                       , null                   , null );
        // Leaving Round for the pause menu is a state change, so Round_Exit runs on pause and
        // Round_Enter on resume.
        GameState[GameStates.PauseMenu           ] = new GuiState( PPauseMenu.PT       , PauseMenu_Enter, null                   , PauseMenu_Exit       );
        GameState[GameStates.Credits             ] = new GuiState( PCredits.PT         , null                       , null                   , null );

        yield return new WaitForEndOfFrame();
        // Colour codes spliced into the descriptions so the text after each one takes that colour
        // until the next code.
        var cDef  = Color.white. Hex();
        var cBold = Color.cyan.  Hex();
        var cUrgent = Color.red. Hex();
        // Rows are in level order and follow LevelMetaData's constructor: type, description, best
        // fuel use, best time in seconds, then optional control switches and a start action.
        _allLevelMetaData = new[]
        {
            //  desc                                                                 fuelBest    timeBest

            //  DEFAULT
            //  -------
            //  thumbPadXzEnabled=true, thumbScrollYEnabled=true,  rotationEnabled=true,  syncEnabled=true,  levelStartEvent=null
            new LevelMetaData(LevelType.Tutorial,     
                "Welcome to " + CALMENIXSettings.I.GameName + "! For this manoeuvre, " + cBold + "most of the controls have been disabled" +  cDef + 
                ".\n\nUse the " + cBold + "WASD keys" +  cDef + " to move the ship " + cBold + "FORWARDS" +  cDef + ", " + cBold + "BACKWARDS" +  cDef + ", " +
                cBold + "LEFT" +  cDef + " and " + cBold + "RIGHT" +  cDef + ", and guide it into the hanger in front of you!" +
                "\nOnce inside, all you need to do is stop.\n\n"+ cUrgent+"DO NOT CRASH!"
                , 5   , 26, thumbPadXzEnabled: true, thumbScrollYEnabled: false, rotationEnabled: false, syncEnabled: true )
            ,
            new LevelMetaData(LevelType.Tutorial,     
                "Well done, Captain! This time, our ship is a little "+cBold+"too low."+cDef+" We can fix this by using the "+cBold+"SHIFT and CONTROL keys"+cDef+
                " to "+cBold+"adjust elevation"+cDef+".\nOnce again, manoeuvre it into the hanger above you."              
                , 10  , 30, thumbPadXzEnabled: true, thumbScrollYEnabled: true,  rotationEnabled: false, syncEnabled: true )
            ,
            new LevelMetaData(LevelType.Tutorial,     
                "Well done! The next challenge is "+cBold+"rotation"+cDef+", Captain.\n" +
                "We can "+cBold+" ROLL"+cDef+", "+cBold+"YAW"+cDef+" and "+cBold+"PITCH"+cDef+" using the "+cBold+"Q/E"+cDef+", "+cBold+"LEFT/RIGHT"+cDef+" and "+cBold+"UP/DOWN KEYS"+cDef+" respectively.\n\n"+
                cUrgent+"Be gentle, it's very sensitive!"
                , 15  , 39, thumbPadXzEnabled: true, thumbScrollYEnabled: true,  rotationEnabled: true,  syncEnabled: true )
            ,
            new LevelMetaData(LevelType.Tutorial,     
                "Nice work, Captain! Next, we'll show you how to use the "+cBold+"ON-BOARD STABILIZER"+cDef+".\n" +
                "\n"+
                "Just press the "+cBold+"SHIP BUTTON "+cDef+"or the "+cBold+"SPACE BAR "+cDef+"to toggle the 'sync' mode on and off. \n" +
                "\n" +
                "When it's on, all controls are disabled, and the ship will cancel out its "+cBold+"VELOCITY"+cDef+" and "+cBold+"TORQUE"+cDef+".\n" +
                "\n"+
                "Helpful for sticky situations! "+ cUrgent+"\n\nUse it now to stabilize after a collision!" 
                , 32  , 45, thumbPadXzEnabled: true, thumbScrollYEnabled: true,  rotationEnabled: true,  syncEnabled: true 
                ,levelStartEvent:()=>
                {
                    // Start action run after the countdown's resets: it pushes and spins the ship
                    // so the player has to stabilize it.
                    SpacePhysicsController.I.ThisR.AddRelativeForce( Vector3.forward         * 500 );
                    SpacePhysicsController.I.ThisR.AddRelativeTorque( new Vector3(0,10,500) );
                } )
            ,
            new LevelMetaData(LevelType.Tutorial,     
                "Now that you've mastered all of the controls, I'll instruct you through the level challenges.\n" +
                "\n" +
                "The most important one is "+cBold+"FUEL"+cDef+": You are assigned a certain amount at the start of each level, and all manoeuvres use it up. " +
                "Remember that there is no friction in space, so if you are travelling the right way, you shouldn't need to increase your velocity as you'll eventually get there.\n" +
                "\n"+
                cUrgent+"Soft movements are the key! Look in the top right corner for your fuel usage!" 
                , 10  , 60 )
            ,
            new LevelMetaData(LevelType.Tutorial,     
                "Great work Captain! The less fuel you use, the better your score will be!\n" +
                "\n" +
                "The same applies to the amount of "+cBold+"TIME"+cDef+" you spend, similarly indicated by the "+cBold+"HUD"+cDef+" in the top left corner.\n" +
                "\n" +
                "It's up to you to balance fuel vs speed, to get the job done!\n" +
                "\n"+
                cUrgent+"This level requires a single change in direction."
                , 18  , 63 )
            ,
            new LevelMetaData(LevelType.Beginner,     
                                                      cUrgent+"Training is over, Captain, show us what you can do."
                , 50  , 100 )                                                                                               
            ,                                                                                                               
            new LevelMetaData(LevelType.Beginner,     
                "Nice! Remember that you can press the "+cBold+"PAUSE BUTTON"+cDef+", or the "+cBold+"ESCAPE"+cDef+" or "+cBold+"P KEY, "+cDef+" to pause the game at any time.\n" +
                "\n" +
                "From there, you can quit to the menu, or quickly restart the level." 
                , 52  , 68 )
            ,
            new LevelMetaData(LevelType.Beginner,     
                "Decent!"+
                "\n" +
                "For this mission, make sure you make use of the "+cBold+"CAMERA"+cDef+" abilities onboard.\n" +
                "\n" +
                cUrgent+"THE HANGER IS BEHIND YOU!"
                , 21  , 52 )
            ,
            new LevelMetaData(LevelType.Intermediate,
                "You handled that reverse park so well!" +
                "\n" +
                "\n" +
                cUrgent+"THE HANGER IS BEHIND YOU!"
                , 27  , 86 )                                                                                        
            ,                                                                                                                        
            new LevelMetaData(LevelType.Intermediate,                                                                               
                "This mission is much like the last.\n" +
                "\n"+
                cUrgent+"REMEMBER: YOU CAN USE THE BLUE LINE TO DIRECT YOU TO THE HANGER!"
                , 54  , 108 ),
            new LevelMetaData(LevelType.Intermediate,     
                "Great job! Try not to use too much fuel for this next mission, but be wary, it's a long flight!"
                , 61  , 112 
                ,levelStartEvent: () => SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(50) )       )                                      
            ,                                                                                                            
            new LevelMetaData(LevelType.Hard,         
                            "Captain, there has been some issues with a storage bay close by! "+cBold+"BRATALIN"+cDef+" supply crates are "+cBold+
                            "EVERYWHERE"+cDef+" and we need you to avoid them!\n"+
                            "\n"+
                            "Be careful, they are obstruding your path!\n"+
                            "\n"+cUrgent+"DO NOT HIT THEM!"
                            , 12  , 42
                ,thumbScrollYEnabled: true, rotationEnabled: true ,  syncEnabled: true
                             ,levelStartEvent: () => SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(50) ))
            ,
            new LevelMetaData(LevelType.Hard,         
                            "You're good at dodging those pesky crates!\n"+
                            "\n"+
                        "Handle this for us, and we'll forever be grateful!"
                            , 60  , 200)
            ,                                                                                 
            new LevelMetaData(LevelType.Hard,         
                            "Thank you Captain, but the station is still a mess! Please return this ship to its hanger!"
                            , 58  , 180
                            
                          ,levelStartEvent: () => SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(50) ))
            ,
            new LevelMetaData(LevelType.Insane,       
                            cUrgent+"HUGE TECHNICAL FAILURE ONBOARD! YOUR "+cBold+"SYNC"+cUrgent+" MECHANIC IS BROKEN AND THERE ARE CRATES EVERYWHERE!\n\n"+
                            "PLEASE HANDLE THIS!\n"+
                            "\n"+
                            "THERE ARE THREE POLICE VESSELS OFF STATION! PARK ALL OF THEM!"
                            , 65, 700
                            ,thumbScrollYEnabled: true, rotationEnabled: true ,  syncEnabled: false
                            ,levelStartEvent:()=> SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(500) ))
            ,
            new LevelMetaData(LevelType.Insane,       
                            cUrgent+"ONE DOWN, TWO TO GO!\n"+
                            "\n"+
                        "THIS ONE HAS BEEN IN A COLLISION!"
                            ,  74,  198
                            ,syncEnabled: false
                            ,levelStartEvent: () => SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(750) )
                            )
            ,                                                                                                                       
            new LevelMetaData(LevelType.Insane,       
                Color.red.Hex()+                                                             "WELL DONE CAPTAIN! ONLY ONE MORE TO GO!\n"+
                            "\n"+
                        "IT HAS DRIFTED SO FAR OFF IT HAS ALMOST COLLIDED WITH OTHER CAPITAL SHIPS!\n"+
                            "\n"+
                        "GET IT HOME SAFELY, AND DO NOT GET CLOSE TO ANY OTHER SHIP!"
                            ,  300,  300
                            ,syncEnabled: false
                            ,levelStartEvent: () => SpacePhysicsController.I.ThisR.AddRelativeTorque( RandomUtility.RandVector3(1000) )
                            )
            ,

            new LevelMetaData(LevelType.Roam, "Explore the world around you in peace. No scores, no time limits."+"\n\n"+Color.cyan.Hex()+"Thank you for playing."
                                             , 0, 0 )
        };

        yield return new WaitForEndOfFrame();
        // Control is enabled and the first state entered only once the level table exists, since
        // the countdown step reads it.
        Player.I.Controllee.Enabled = true;
        GameState.SetState( GameStates.Splash );
    }
    private void OnCameraPositionChange(CameraPosition currentCamPosition, int currentCamPositionIndex, int numCameraPositions)
    {
        PHud.I.UpdateCameraGui( currentCamPosition, currentCamPositionIndex, numCameraPositions );
    }
    /// <summary>
    /// Keeps the parking checker watching whichever object is now controlled; a null new controllee
    /// leaves the previous one in place.
    /// </summary>
    private void OnControlleeChanged(IControllable old, IControllable current)
    {
        if(current!=null)
            ParkingChecker.I.SetParkee( current.TransformComponent );
    }
    void Update()
    {
        // Runs the active state's update step each frame; states registered without one do nothing
        // here.
        GameState.UpdateState();
    }
    void OnStateChange(GameStates oldState, GameStates newState)
    {
    }

    #endregion


    #region setting states

    void Splash_Enter()   
    {
        PBlack.PT.FadePanelIn();
    }
    /// <summary>
    /// Entered from level select or through RestartRound, and sets up a fresh round in a fixed
    /// order.
    /// </summary>
    void RoundCountdown_Enter()   
    {
        PBlack.PT.FadePanelOut();
        PHud.PT.FadePanelIn();
        try
        {
            // A load failure is logged and the countdown goes on with whatever is already in the
            // scene.
            MapManager.I.MapFactoryDataI.LoadLevel( PLevels.I.CurrentLevelIndex );
        }
        catch (Exception e)
        {
            Debug.LogError( e );
        }
        CameraManager.I.Cam.enabled = true;
        // Resets run before the level's start action, so any force that action applies is not
        // undone by a reset.
        foreach (var resettable in Searcher.FindInterfaces<IResettable>()) 
            resettable.Reset();
        ParkingChecker.I.enabled = true;
        RoundTime = 0;
        // Levels without a start action hold a null delegate, which the null-conditional call
        // skips.
        CurrentLevelMetaData.LevelStartEvent?.Invoke();
    }
    void RoundCountdown_Update()
    {
        // GetKey is true on every frame Escape is held, so holding it during the countdown returns
        // to level select.
        if( Input.GetKey( KeyCode.Escape ) )
        {
            GameState.SetState( GameStates.Levels );
        }
    }
    /// <summary>
    /// Shows black and hides the HUD on leaving; Round_Enter fades the black panel out again when
    /// play begins.
    /// </summary>
    void RoundCountdown_Exit()
    {
        PBlack.PT.FadePanelIn();
        PHud.PT.FadePanelOut();
    }
    void Round_Enter()    
    {
        PBlack.PT.FadePanelOut();
        // Turns back on what Round_Exit switched off, which matters both at round start and on
        // resuming from pause.
        Player.I.enabled = true;
        CameraManager.I.Cam.enabled = true;
        // Round_Exit disables the checker, so a round continued from the pause menu enables it again.
        ParkingChecker.I.enabled = true;
    }
    void Round_Update()   
    {
        // Uses scaled delta time, and this step does not run while the pause menu is active.
        RoundTime += Time.deltaTime;

        // Escape is checked with GetKey, but R and C use GetKeyDown, so a restart or camera cycle
        // happens once per press rather than on every held frame.
        if( Input.GetKey( KeyCode.Escape ) )
        {
            GameState.SetState( GameStates.PauseMenu );
        }
        if( Input.GetKeyDown( KeyCode.R ) )
        {
            RestartRound();
        }
        if( Input.GetKeyDown( KeyCode.C ) )
        {
            CameraManager.I.CycleCamera();
        }
    }
    /// <summary>
    /// Runs whenever Round is left, whether to pause, round end or failure, and stops input,
    /// camera, parking checks and the RCS loop.
    /// </summary>
    void Round_Exit()     
    {
        PBlack.PT.FadePanelIn();
        Player.I.enabled = false;
        CameraManager.I.Cam.enabled = false;
        ParkingChecker.I.enabled = false;
        PlayRCSSound( false );
    }
    void RoundEnd_Enter() 
    {
        PBlack.PT.FadePanelIn();
        int starsAchieved, starsBest;
        // Read before CalculateFinalScore, which moves CurrentLevelIndex on when it unlocks the
        // next level.
        int roundLevel = PLevels.I.CurrentLevelIndex;
        // The last out argument writes the scaled score straight into the public RoundScore field.
        CalculateFinalScore( PLevels.I.CurrentLevelIndex, out starsAchieved, out starsBest, out RoundScore );
        // Both panels get the level the round was played on, not the index as it stands after
        // scoring.
        PRoundEnd.I.SetGui( roundLevel, RoundScore, starsAchieved, starsBest );
        PHighscoreSubmit.I.SetGui( roundLevel, RoundScore, starsAchieved );
    }
    void PauseMenu_Enter()
    {
        // A timeScale of 0 stops scaled time, so physics steps and RoundTime both halt until exit
        // restores 1.
        Time.timeScale = 0;
    }
    void PauseMenu_Exit()
    {
        Time.timeScale = 1;
    }

    #endregion


    #region gameplay functionality

    public void RestartRound()
    {
        // Passing through Tutorial first means the countdown is always entered from another state,
        // so RoundCountdown_Enter runs again even when restarting from the countdown or the round.
        GameState .SetState(GameStates.Tutorial);
        GameState .SetState(GameStates.RoundCountDown);
    }
    public void FailRound( FailType failType, string failReason )
    {
        // Failures only count during play or at round end; calls from menus, the countdown or
        // pause are ignored.
        if( GameState.ActiveStateEnum != GameStates.Round && GameState.ActiveStateEnum != GameStates.RoundEnd )
            return;

        // In free roam only getting too close to a vessel has an effect, and it restarts instead
        // of failing; other fail types do nothing.
        if (PLevels.I.IsFreeRoam)
        {
            if (failType == FailType.TooCloseToVessel)
                RestartRound();
        }
        else
        {
            // The reason is set on the fail panel before the state change that shows it.
            PRoundFail.I.FailReason = failReason;
            GameState.SetState( GameStates.RoundFail );
        }

    }
    void Parked()
    {
        // Free roam has no scores, so parking there ends nothing and the round goes on.
        if (PLevels.I.IsFreeRoam)
            return;
        Debug.Log( "Parked" );
        GameState.SetState( GameStates.RoundEnd );
    }

    /// <summary>
    /// Scores the round as the mean of best time over time taken and best fuel over fuel used, so
    /// matching both bests gives 1 and beating them gives more. Example: a 26 s best time taken in
    /// 52 s gives 0.5, and a best fuel of 5 with 5 used gives 1. Their mean is 0.75, which earns 2
    /// stars and a score of 750.
    /// </summary>
    public void CalculateFinalScore(int level, out int starsAchieved, out int starsBest, out float finalScore)
    {
        // The level argument only feeds the log; the settings always come from
        // CurrentLevelMetaData.
        var levelMetaData = CurrentLevelMetaData;
        
        var bestTimePotential   = levelMetaData.BestTimeSeconds / RoundTime;
        var bestFuelUsePotential = levelMetaData.BestFuelUse    / Player.I.FuelUsed;
        finalScore = (bestTimePotential + bestFuelUsePotential) / 2f;

        // A backwards park multiplies the ratio by 1.5 before stars are judged, so the 0.75
        // example becomes 1.125 and earns 3 stars.
        if (ParkingChecker.I.TargetIsInAngleBackwards) 
            finalScore *= 1.5f;

        Debug.Log($"Level: {PLevels.I.CurrentLevelIndex}\n"+
                  $"Fuel: {levelMetaData.BestFuelUse} - {Player.I.FuelUsed} - {bestFuelUsePotential}\n"+
                  $"Time: {levelMetaData.BestTimeSeconds} - {RoundTime} - {bestTimePotential}\n"+
                  $"Backwards: {ParkingChecker.I.TargetIsInAngleBackwards}\n"+
                  $"Final: {finalScore}");

        // Star bands on the unscaled ratio: up to 0.5 gives 1 star, above 0.5 up to 1 gives 2,
        // above 1 gives 3; exactly 1 still gives 2.
        starsAchieved = 1;
        if ( finalScore>0.5 ) {
          starsAchieved = 2;
          if ( finalScore> 1) {
            starsAchieved = 3;
          }
        }

        // Scaled only after the stars are set, so the thresholds above work on the raw ratio.
        finalScore*=1000;  

        // The button keeps only a higher star count, and starsBest is read after that update, so
        // it already includes this round.
        PLevels.I.CurrentLevelButtonGui.SetStars(starsAchieved);
        starsBest = PLevels.I.CurrentLevelButtonGui.LevelBest;

        Debug.Log( "Calculated Stars for Level: " + level+" Stars: "+starsAchieved+" Final Score: "+finalScore );
        PLevels.I.UpdateUnlockedLevel();
    }

    public static bool ColliderIsPlayer(Collider col)
    {
        // Converts the object's layer index to its bit and tests it against both player masks.
        return col.gameObject.layer.AsBitwise().IsLayer(LM_PLAYER_CONVEX | LM_PLAYER_MESH);
    }

    #endregion


    #region audio functionality

    public void PlayDingSound()
    {
        _dingAudioSource.Play();
    }
    public void PlayCountdownSound()
    {
        _countdownAudioSource.Play();
    }
    public void PlayMoneySound()
    {
        _moneyAudioSource.Play();
    }
    public void PlayCollisionSound()
    {
        _collisionAudioSource.Play();
    }
    public void PlayErrorSound()
    {
        // While the clip is still playing, further calls do nothing, so rapid errors don't restart
        // it.
        if( !_errorAudioSource.isPlaying )
        {
            _errorAudioSource.Play();
            // The clip is cut after half a second; WaitForSeconds follows Time.timeScale, so with
            // timeScale at 0 the stop waits until time runs again.
            StartCoroutine( CR_Stop( _errorAudioSource ) );
        }
    }
    IEnumerator CR_Stop( AudioSource errorAudioSource )
    {
        yield return new WaitForSeconds(0.5f);
        _errorAudioSource.Stop();
    }
    /// <summary>
    /// Safe to call every frame: the isPlaying checks keep repeated on calls from restarting the
    /// clip and make repeated off calls no-ops.
    /// </summary>
    public void PlayRCSSound(bool turnOn)
    {
        if(turnOn)
        {
            if( !_rcsAudioSource.isPlaying )
            {
                _rcsAudioSource.Play();
            }
        }
        else
        {
            if( _rcsAudioSource.isPlaying )
            {
                _rcsAudioSource.Stop();
            }
        }
    }

    #endregion
}
