/*
 * Builds the app's subsystems in dependency order and runs the per-frame loop. The constructor
 * copies config values into the game pages' static settings. It then creates the Android OpenCV
 * model, the DataKeeper holding the AR camera, the AR tag sensor, input capture and the page
 * dispatcher. Last, it hooks the exit and button handlers onto the static input callback. update
 * runs input on a fixed step and pages on the real frame time.
 */
using UnityEngine;
using ZenleVio.Input;
using ZenleVio.FileReadWrite;
using UnityEngine.UI;

namespace ARPaint
{
    public class CoreSystem
    {     
        /// <summary>
        /// Unconsumed real time carried between frames for the fixed-step input loop.
        /// </summary>
        float frameTimeAccumulator;

        // Model
        IOpenCVModel openCVModel;
        
        // Keeper
        DataKeeper dataKeeper;                

        // Sensor
        ARTagSensor arTagSensor;

        // Control
        ZenleVio.Input.InputCapturer inputCapturer;
        ButtonInputHandler btnInputHandler;

        // Manager
        PageDispatcher pageDispatcher;

        public CoreSystem()
        {
            #region // setup core systems //

            // config
            Config config = new Config();
            // These static settings are filled before PageDispatcher is constructed below, so they
            // are in place when it is built.
            ClimbGamePage.GAME_ROTATION = config.ClimbGameRotate;
            ClimbGamePage.GAME_Y = config.ClimbGameY;
            ClimbGamePage.GAME_Z = config.ClimbGameZ;
            ClimbGamePage.FULL_GAME_TIME = config.ClimbGameTime;
            ClimbGamePage.MUSIC_VOLUME = config.MusicVolume;
            MusicGamePage.GAME_ROTATION = config.MusicGameRotate;
            MusicGamePage.GAME_Y = config.MusicGameY;
            MusicGamePage.GAME_Z = config.MusicGameZ;
            MusicGamePage.MUSIC_VOLUME = config.MusicVolume;

            // model
            GameObject arCamGO = GameObject.Find("ARCamera");
            openCVModel = new OpenCV_Android();

            // data keeper
            dataKeeper = new DataKeeper(arCamGO.GetComponentInChildren<Camera>());

            // receptor
            arTagSensor = new ARTagSensor(dataKeeper);

            // avoid warning
            arTagSensor.avoidWarning();                     
                                  
            // environment control
            inputCapturer = new InputCapturer();

            // menu control
            btnInputHandler = new ButtonInputHandler(dataKeeper);

            // page manager
            pageDispatcher = new PageDispatcher(inputCapturer, dataKeeper, openCVModel);
                        
            // set some helper            
            prepareExitButton();
                        
            // register all call back function
            InputCapturer.cbf_input += new dele_getInputData(OnExitApp);
            InputCapturer.cbf_input += new dele_getInputData(btnInputHandler.cbf_inputData);
            #endregion
        }

        void prepareExitButton()
        {
           GameObject exitBtnGO = GameObject.Find("Exit App");

           Button exitBtn = exitBtnGO.GetComponent<Button>();
           inputCapturer.registerButtonInput(exitBtn);           
        }

        public void update()
        {                                   
            FrameLog.NextFrame();

            frameTimeAccumulator += Time.deltaTime;

            // Fixed-step loop: if a frame's deltaTime plus the carried remainder equals 2.5 steps,
            // input updates twice with TimePass set to one step, and half a step carries over.
            while (frameTimeAccumulator >= DEF_SYSTEM.EXPECTED_SPF)
            {
                dataKeeper.setTimePass(DEF_SYSTEM.EXPECTED_SPF);

                inputCapturer.update();

                frameTimeAccumulator -= DEF_SYSTEM.EXPECTED_SPF;
            }

            // TimePass is then overwritten with the real frame time, so pages read deltaTime while
            // input saw fixed steps.
            dataKeeper.setTimePass(Time.deltaTime);
            pageDispatcher.update();
        }            
        
        /// <summary>
        /// Counts down on each Exit App click: starting from 10, quitCount reaches -1 on the
        /// eleventh click, which calls Application.Quit.
        /// </summary>
        int quitCount = 10;
        void OnExitApp(InputData inputData)
        {
            if (inputData.inputType == INPUT_TYPE.CLICK_BUTTON && inputData.buttonName == "Exit App")
            {
                quitCount--;
                if (quitCount < 0)
                {
                    Application.Quit();                    
                }
                
            }
        }
    }
}
