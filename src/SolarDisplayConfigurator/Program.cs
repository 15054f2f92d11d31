/*
 * Starts the configurator. Main makes the UI culture follow the current formatting culture,
 * prepares the chain definitions and the data path, and shows the splash screen. It then fills the
 * static resources shared by all wizard pages, registers every page in one
 * WizardApplicationContext and asks it for the first page. Finally it runs the message loop on
 * that context. Splash closing and first-page delivery can happen in either order: _startPage and
 * _splashClosedWithoutStartPage record which came first, so whichever event arrives second
 * activates the start page.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using DALNOVAN.Config.Converter;
using SolarDisplayConfiguratorBase;
using DALNOVAN.DeviceCmdInterface;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.CmdInterface;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;

namespace SolarDisplayConfigurator
{
	/// <summary>
	/// Application class of the configurator project
	/// </summary>
	internal static class Program
    {
        #region XC switch and XC interface switch
        //change here to XC (unused in XCA project)
        public const Boolean XCMode = false;
        public const DisplayInterfaceType XCDispInterface = DisplayInterfaceType.Ethernet;
        public const string XCDispID = "123";
        #endregion




        #region Public
        /// <summary>
        /// Assigned once in Main before Application.Run, so the property returns null until Main
        /// reaches that point.
        /// </summary>
        private static WizardApplicationContext _wizAppContext = null;
        public static WizardApplicationContext WizAppContext
        {
            get
            {
                return _wizAppContext;
            }
        }
        /// <summary>
        /// Set by SplashScreen_SplashClosed when the splash closes before any start page is known.
        /// It tells wizAppContext_FirstPageVisible to activate the page as soon as it arrives.
        /// </summary>
        public static bool _splashClosedWithoutStartPage = false;
        /// <summary>
        /// A static initializer, so it is created before Main runs. It looks up message strings in
        /// the assembly that contains WizPageConfigModeXCA and is also handed to WizardPageBase as
        /// its message resource manager.
        /// </summary>
        public static ResourceManager RmMessage = new ResourceManager("SafetyDisplayConfigurator.MessageResource", typeof(WizPageConfigModeXCA).Assembly);
        #endregion


        #region MAIN
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]        
        static void Main()
        {


            // this is fo culture tests:
            // Setting of programm culture
            // Necessary to make CurrentUiCulture independent from the OS settings.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;


            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            

            //this class initializes the chain
            SafetyDisplayConfigurator.XCAChainDef.InitChainParts();

            #region Initialize Wizard, pages etc...
            WizardData.CreateBaseAppDataPath();
            // The handlers are subscribed before ShowSplash so no splash event raised while
            // showing is missed.
            SplashScreen.SplashClosed += new EventHandler(SplashScreen_SplashClosed);
            SplashScreen.SplashShowed += new EventHandler(SplashScreen_SplashShowed);
            //Show splash screen
            SplashScreen.ShowSplash();

            // shared resources
            WizardPageBase.Title = "Pelmeto " + RmMessage.GetString("strAppName") +  " " + getVersion();
            WizardPageBase.Logo = SafetyDisplayConfigurator.Properties.Resources.PelmetoLogo_rgb_181x63;
            // The About dialog is held in a static of WizardPageBase, so every page shares this
            // one instance.
            WizardPageBase.AboutDialog = new AboutDialog();
            WizardPageBase.AboutDialog.VersionInfo = SafetyDisplayConfigurator.XCAFactory.GetOptionInfo();
            WizardPageBase.ResManagerMessage = RmMessage;

            // This single WizardData instance is passed to every page, which is how pages share
            // their entered values.
            WizardData            wizardData  = new WizardData();
            _wizAppContext                    = new WizardApplicationContext();
            // The handler is subscribed before the pages are created and shown, so the first-page
            // notification cannot be lost.
            _wizAppContext.FirstPageVisible  += new WizardApplicationContext.FirstPageVisibleEventHandler(wizAppContext_FirstPageVisible);

            InitWizPages(_wizAppContext, wizardData, RmMessage);
            ShowFirstPage(_wizAppContext, wizardData);
            #endregion


            #region Hot Fix ETH
            // set number of ETH devices. One source for each device will be allocated. A single source can be used by one IO Unit
            
            global::DALNOVAN.CmdInterface.ETH.EthModuleParamHandler.EthDataSourceCount = 10 ;
            #endregion Hot Fix


            //Run this from the start...
            XC4GlobalParams globalParams = XC4GlobalParams.GetGlobalParams("2.04");
            SolarDisplayFunctionLibrary userLib  = globalParams.UserParamHandler;
			SolarDisplayFunctionLibrary adminLib = globalParams.AdminParamHandler;

            // Blocks on the message loop until the context ends the application.
            Application.Run(_wizAppContext);
            
        }//main  
        #endregion




        #region Wizard, Splashscreen initialization
        
        /// <summary>
        /// Lets SetStartPageActive be marshalled onto the start page's UI thread via Invoke.
        /// </summary>
        private delegate void SetActiveCallback();
       
        /// <summary>
        /// Null until FirstPageVisible delivers the page, and SplashScreen_SplashClosed branches on
        /// that.
        /// </summary>
        private static WizardPageBase _startPage = null;


        /// <summary>
        /// Each page gets the shared WizardData and a localized step name. Several pages share a
        /// step key: both search pages use strStepSearchDisplay, and the four display-definition
        /// pages use strStepDefineXCADisp.
        /// </summary>
        private static void InitWizPages(WizardApplicationContext wizAppContext, WizardData wizardData, System.Resources.ResourceManager rmMessage)
        {                
            wizAppContext.Add(new WizPageConfigModeXCA(wizardData, rmMessage.GetString("strStepConfigMode")));
            wizAppContext.Add(new WizPageSearchCom(wizardData, rmMessage.GetString("strStepSearchDisplay")));
            wizAppContext.Add(new WizPageSearchEth(wizardData, rmMessage.GetString("strStepSearchDisplay")));
            wizAppContext.Add(new WizPageDefineXCADisp(wizardData, rmMessage.GetString("strStepDefineXCADisp")));
            wizAppContext.Add(new SafetyDisplayConfigurator.WizPageDefineXCADispAutoRecord(wizardData, rmMessage.GetString("strStepDefineXCADisp")));
            wizAppContext.Add(new SafetyDisplayConfigurator.WizPageDefineXCADispExtResetCount(wizardData, rmMessage.GetString("strStepDefineXCADisp")));
            wizAppContext.Add(new SafetyDisplayConfigurator.WizPageDefineXCADispSumCountExtReset(wizardData, rmMessage.GetString("strStepDefineXCADisp")));
            wizAppContext.Add(new WizPageConfiguration(wizardData, rmMessage.GetString("strStepConfig")));
            wizAppContext.Add(new WizPageDisplayEthParam(wizardData, rmMessage.GetString("strStepDisplayEthParam")));
            wizAppContext.Add(new WizPageBrightness(wizardData, rmMessage.GetString("strStepBrightness")));
            wizAppContext.Add(new WizPageInterface(wizardData,rmMessage.GetString("strStepDisplayInterface")));            
            wizAppContext.Add(new WizPageLedFields(wizardData, rmMessage.GetString("strStepLedFields")));
            wizAppContext.Add(new WizPagePowerSavingMode(wizardData, rmMessage.GetString("strStepPowerSaving")));            
            
        }
        /// <summary>
        /// Shows the initial chain only when the command line yields no file to open; otherwise
        /// this method shows nothing.
        /// </summary>
        private static void ShowFirstPage(WizardApplicationContext wizAppContext, WizardData wizardData)
        {            
            //check if app is called via additional parameter /f <filename>
            string commandLineFileName = CmdLineParser.GetOpenFile();
            // Only an exact empty string takes this branch; a null result would not.
            if (commandLineFileName == "")
            {// if no, show normal pages
                // Holds the page types of the initial chain as defined by XCAChainDef.
                Type[] pagesInitial = SafetyDisplayConfigurator.XCAChainDef.ChainPartInitial;



                wizAppContext.ShowFirstPage(pagesInitial, 0, null);
            }
        }
		private static string getVersion()
		{
			System.Version appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			// Major is plain, Minor is padded to two digits and Build to three; 2.4.17 gives
			// "V2.04.017", and the Revision is dropped.
			return String.Format("V{0}.{1:d2}.{2:d3}"
				, appVersion.Major
				, appVersion.Minor
				, appVersion.Build);
		}
        #endregion




        #region Event Handlers
        /// <summary>
        /// Stores the delivered page, and activates it at once if the splash has already closed.
        /// </summary>
        private static void wizAppContext_FirstPageVisible(object sender, FirstPageVisibleEventArgs e)
        {
             _startPage = e.Page;

             //In the case, the SplachScreen was closed before the startPage was delivered
             if (_splashClosedWithoutStartPage == true)
             {
                 SetStartPageActive();
             }
        }

        /// <summary>
        /// Activates the start page if it is already known, otherwise records that the splash
        /// closed first.
        /// </summary>
        private static void SplashScreen_SplashClosed(object source, EventArgs e)
        {
            if (_startPage != null)
            {
               //is invoke requiered?                
                if (_startPage.InvokeRequired == true)
	             {
                     SetActiveCallback d = new SetActiveCallback(SetStartPageActive);
                     // Invoke is synchronous, so this waits until the page has been activated on
                     // its own thread.
                     _startPage.Invoke(d);	                 
	             }
                else
                {
                    //else activate form directly
                    SetStartPageActive();
                }
            }
            else
            {//set flag for closed splash screen, so the start page will set active automatically at receiving start page
                _splashClosedWithoutStartPage = true;
            }
        }

        /// <summary>
        /// The splash is asked to close as soon as it reports being shown.
        /// </summary>
        private static void SplashScreen_SplashShowed(object source, EventArgs e)
        {
            SplashScreen.CloseSplash();      
        }
        #endregion


        #region Helpers
        /// <summary>
        /// Callers ensure _startPage is not null. Removing the handlers stops later splash events
        /// from activating the page again. Unsubscribing with a new delegate still works because
        /// delegates compare equal by target and method.
        /// </summary>
        private static void SetStartPageActive()
        {
            _startPage.Activate();
            //and remove eventhandler
            SplashScreen.SplashClosed -= new EventHandler(SplashScreen_SplashClosed);
            SplashScreen.SplashShowed -= new EventHandler(SplashScreen_SplashShowed);
        }
        #endregion
    }//program
}//namespace
