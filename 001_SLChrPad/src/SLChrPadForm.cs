using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.ApplicationServices;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace SLChrPad
{
    public class SLChrPadForm : Form
    {
        #region Constants

        /// <summary>
        /// Upper bound on the debug log list; Log removes the oldest entry as soon as the count
        /// reaches this value, so after 999 entries each new one pushes the oldest out and the list
        /// stays at 999.
        /// </summary>
        private const int MaxNumberOfLogs    = 1000;

        // Internal Message IDs

        private const int MsgIdSentenceFull        = 1;
        /// <summary>
        /// Ids accepted by ShowOverlayMessage, together with the one above; any other id makes it
        /// return false without showing an alert.
        /// </summary>
        private const int MsgIdRecognitionFailed   = 2;

        // Resource Id

        private const string SLChrPadImagePath = "SLChrPad.bmp";

        // Layers

        private const uint BaseLayer    = 0;
        /// <summary>
        /// Every drawing call below passes BaseLayer as both source and destination, so one layer
        /// holds the visible panel and also the source images that DrawButton copies from.
        /// </summary>
        private const uint OverlaidLayer= 1;

        // Buttons

        private const int NumberOfButtons      = 14;

        /// <summary>
        /// Slots in m_Buttons. Slot 1 holds either the Enter or the Paste entry, swapped by whether
        /// the sentence is empty; slots 4 to 8 are the candidate buttons in order, so
        /// TopCandidateButtonIndex + i is candidate i; slots 9 to 13 hold the selected or
        /// unselected variant of each mode button.
        /// </summary>
        private const int EnterPasteButtonIndex= 1;
        private const int TopCandidateButtonIndex= 4;
        private const int LanguageButtonIndex   = 9;
        private const int AlphabetButtonIndex   = 10;
        private const int NumericButtonIndex    = 11;
        private const int SymbolButtonIndex     = 12;
        private const int HalfWidthButtonIndex  = 13;

        // Canvas

        private const uint NumberOfCanvas  = 2;

        // Candidates

        private const int MaxNumberOfCandidates = 5;

        /// <summary>
        /// Colour values passed to the panel: the unselected-candidate value clears the candidate
        /// strip, the selected value draws the cursor line, and the fixed value clears sentence and
        /// stash frames and erases the old cursor line.
        /// </summary>
        private const ushort UnselectedCandidateBack16 = 0xBF1F;
        private const ushort SelectedCandidateBack16   = 0x0000;
        private const ushort FixedCandidateBack16      = 0xFFFF;

        // Sentence

        private const int MaxLengthOfSentence    = 10;

        // Cursor

        private const uint CursorSize   = 3;

        // Overlay message

        private const int OverlayMsgPosX = 80;
        private const int OverlayMsgPosY = 205;

        // Multiple start

        private const string SLMutexName = "Mutex_to_prevent_multiple_start_of_SLChrPad";
        /// <summary>
        /// The mutex name is what lets a second launch detect a running instance; the message
        /// string is registered in the constructor to get the id that the second launch posts to
        /// the first one's window.
        /// </summary>
        private const string MsgStrNotifyMultiStart = "Message_to_notify_multiple_start_of_SLChrPad";

        #endregion

        #region Interface to DLL

        /// <summary>
        /// The class-name pointer is passed as IntPtr.Zero so only the caption has to match; the
        /// caption is passed as an unmanaged pointer that the caller allocates and frees.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(
            IntPtr lpClassName,
            IntPtr lpWindowName
            );

        /// <summary>
        /// Every process that registers the same string gets the same message id, which is how the
        /// running instance and a new launch agree on MsgNotifyMultiStart.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint RegisterWindowMessage(
            IntPtr lpString
            );

        [DllImport("user32.dll")]
        public static extern IntPtr PostMessage(
            IntPtr hWnd,
            uint   Msg,
            IntPtr wParam,
            IntPtr lParam
            );

        /// <summary>
        /// Takes the handle as a plain Int32 so the value parsed from the debug text box by
        /// ToInt32Hex can be passed directly.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(
            Int32 hWnd
            );

        #endregion

        #region Callbacks (proxies)

        /// <summary>
        /// Each delegate type below wraps one form method so that OnSPAEvent, running as a native
        /// callback, can run it through Control.Invoke on the thread that owns the form; Invoke
        /// waits for the call to finish, so each step of a handler is done before the next starts.
        /// </summary>
        private delegate void AddList(SLLogType type, string row);
        private delegate bool EnblCanvas(bool bEnable);
        private delegate bool SelBtnType(SLButtonTypes type);
        private delegate bool DrawBtn(SLButtons button, ButtonState state);
        private delegate void DrawLCanvas(List<HWRPOINT> points);
        private delegate bool ClrCanvas(int CanvasId);
        private delegate bool DrawCand();
        private delegate bool ClrCand();
        private delegate bool FixRecog(int CandId);
        private delegate bool ClrSentence(int Index);
        private delegate bool SetCursorPos(int pos);
        private delegate bool ShowOverlayMsg(int MsgId);
        private delegate bool ClrOverlayMsg();
        private delegate bool SetupSP();
        private delegate bool InsTextbox();

        /// <summary>
        /// Pressed makes DrawButton copy a button's image1; Released and ForceDraw copy image0, and
        /// only ForceDraw also redraws candidate buttons that have no candidate behind them.
        /// </summary>
        private enum ButtonState
        {
            Released,
            Pressed,
            ForceDraw
        };

        #endregion

        #region AddList の引数

        /// <summary>
        /// Log always shows Error and Generic entries and each other kind only while its check box
        /// is ticked; the member name is also written as the Type attribute of saved XML records.
        /// </summary>
        private enum   SLLogType
        {
            Generic            = 0,
            SPAEvent           = 1,
            SPATouchEvent      = 2,
            SPAComponentEvent  = 3,
            SPACall            = 4,
            ButtonEvent        = 5,
            RecogResult        = 6,
            Error              = 255
        };

        #endregion

        #region 内部定義構造体

        // ボタン情報

        private enum SLButtons
        {
            /// <summary>
            /// The arithmetic in OnSPAEvent and DrawButton depends on this order: Candidate1 to
            /// Candidate5 and Sentence0 to Sentence10 are contiguous, so subtracting the first
            /// member gives a zero-based candidate index or cursor slot.
            /// </summary>
            None,
            Close,
            Enter,
            Paste,
            Space,
            Backspace,
            Candidate1,
            Candidate2,
            Candidate3,
            Candidate4,
            Candidate5,
            UnselectedJapanese,
            SelectedJapanese,
            UnselectedChinese,
            SelectedChinese,
            UnselectedKorean,
            SelectedKorean,
            UnselectedAlphabet,
            SelectedAlphabet,
            UnselectedNumeric,
            SelectedNumeric,
            UnselectedSymbol,
            SelectedSymbol,
            UnselectedHalfWidth,
            SelectedHalfWidth,
            /// <summary>
            /// Sentence zone i covers frame i and the gap before it, so tapping a character puts
            /// the cursor just before it; Sentence10 is the strip after the last frame and puts the
            /// cursor at the end.
            /// </summary>
            Sentence0,
            Sentence1,
            Sentence2,
            Sentence3,
            Sentence4,
            Sentence5,
            Sentence6,
            Sentence7,
            Sentence8,
            Sentence9,
            Sentence10,
            /// <summary>
            /// Canvas0 and Canvas1 come only from VerifyButton for touches inside a canvas
            /// rectangle; they are not entries of m_Buttons, so DrawButton finds nothing to draw
            /// for them.
            /// </summary>
            Canvas0,
            Canvas1
        }

        /// <summary>
        /// Mode groups of which one at a time is drawn as selected; SelectButtonType switches
        /// between them and m_CurrentButtonClass remembers the active group.
        /// </summary>
        private enum SLButtonTypes
        {
             Language,
             Alphabet,
             Numeric,
             Symbol
        }
        /// <summary>
        /// position is the button's rectangle on the panel; image0 and image1 are the top-left
        /// points on the base layer of its released and pressed images, which DrawButton copies
        /// into position.
        /// </summary>
        private struct SLButtonInfo
        {
            public SLButtons button;
            public Rectangle position;
            public Point     image0;
            public Point     image1;
        };

        #endregion

        #region 内部定義変数

        // SPAラッパー
        private SLSPAWrapper m_SPA = new SLSPAWrapper();

        // 文字認識エンジンラッパー
        private SLRecognizer m_Recognizer = new SLRecognizer();

        // 手書き文字の点の集合
        private List<HWRPOINT> m_InkPoints = new List<HWRPOINT>();
        /// <summary>
        /// True while no character is in progress; m_InkPoints above holds only the points of the
        /// stroke being drawn. DrawCandidates clears this flag after opening a slot in the sentence
        /// row, and ClearCandidates sets it again, so many buttons use it to tell whether there is
        /// ink to discard.
        /// </summary>
        private bool m_bFirstStroke = true;

        // SPAコンポネントの状態
        private SLSPAWrapper.SPA_HANDLE_STATE SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_STOP;

        // アクティブなキャンバスのインデックス
        private int m_nActiveCanvas = -1;

        private IContainer components;
        private NotifyIcon notifyIcon1;
        private ListBox SLLogList;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuShowForm;
        private ToolStripMenuItem ToolStripMenuVersionInfo;
        private ToolStripMenuItem ToolStripMenuAppExit;
        private PictureBox pictCandidate1;
        private PictureBox pictCandidate2;
        private PictureBox pictCandidate3;
        private PictureBox pictCandidate4;
        private PictureBox pictCandidate5;
        private Label label1;
        private TextBox textHwnd;
        private CheckBox checkSPAEvent;
        private CheckBox checkSPACall;
        private CheckBox checkRecogResult;
        private CheckBox checkSPATouchEvent;
        private CheckBox checkSPAComponentEvent;
        private CheckBox checkSaveLog;
        private System.Windows.Forms.Button buttonClear;
        private CheckBox checkDrawLocalCanvas;
        private PictureBox SLCanvas;
        private System.Windows.Forms.Button buttonSaveFrame0;
        private CheckBox checkButtonEvent;
        private CheckBox checkRecogDebug;

        /// <summary>
        /// Proxies created once in the constructor so the callback can pass them to Invoke; each
        /// points at the form method with the matching name.
        /// </summary>
        private AddList        addList;
        private SetupSP        setupSP;
        private InsTextbox     insTextbox;
        private EnblCanvas     enblCanvas;
        private SelBtnType     selBtnType;
        private DrawBtn        drawBtn;
        private DrawLCanvas    drawLCanvas;
        private ClrCanvas      clrCanvas;
        private DrawCand       drawCand;
        private ClrCand        clrCand;
        private FixRecog       fixRecog;
        private ClrSentence    clrSentence;
        private SetCursorPos   setCursorPos;
        private ShowOverlayMsg showOverlayMsg;
        private ClrOverlayMsg  clrOverlayMsg;

        /// <summary>
        /// Kept in a field for as long as the panel may call back: the native side holds only the
        /// function pointer from GetFunctionPointerForDelegate, and without this reference the
        /// garbage collector could reclaim the delegate behind it.
        /// </summary>
        private SPAEventCallback m_SPAEventCallback;

        /// <summary>
        /// LogWriter is open only while the save-log box is ticked and DebWriter only while the
        /// recognition-debug box is ticked; each stays null if its file could not be opened.
        /// </summary>
        private XmlWriter LogWriter;
        private StreamWriter DebWriter;

        // パネルが一度でもセットアップされたか
        private bool       SetupAlreadyDone = false;
        /// <summary>
        /// SPAValid becomes true once SetupSubPanel has enabled the canvases and placed the cursor
        /// for the current presentation; a disconnect or the Close button clears it, and while it
        /// is false touch and component events are ignored.
        /// </summary>
        private bool       SPAValid         = false;
        /// <summary>
        /// Set only by the tray Exit item so that OnFormClosing lets the close go through instead
        /// of hiding the form.
        /// </summary>
        private bool       ForceExit = false;

        // ボタンの情報
        private SLButtonInfo m_UnselectedJapaneseButton;
        /// <summary>
        /// Every variant of each swappable button; the constructor fills them once and the handlers
        /// copy one variant into its m_Buttons slot to change both what is drawn and what
        /// VerifyButton reports.
        /// </summary>
        private SLButtonInfo m_SelectedJapaneseButton;
        private SLButtonInfo m_UnselectedChineseButton;
        private SLButtonInfo m_SelectedChineseButton;
        private SLButtonInfo m_UnselectedKoreanButton;
        private SLButtonInfo m_SelectedKoreanButton;
        private SLButtonInfo m_UnselectedAlphabetButton;
        private SLButtonInfo m_SelectedAlphabetButton;
        private SLButtonInfo m_UnselectedNumericButton;
        private SLButtonInfo m_SelectedNumericButton;
        private SLButtonInfo m_UnselectedSymbolButton;
        private SLButtonInfo m_SelectedSymbolButton;
        private SLButtonInfo m_UnselectedHalfWidthButton;
        private SLButtonInfo m_SelectedHalfWidthButton;
        private SLButtonInfo m_EnterButton;
        private SLButtonInfo m_PasteButton;
        /// <summary>
        /// The fourteen buttons currently live on the panel, searched in index order by
        /// VerifyButton and DrawButton; a variant not in the array can be neither hit nor drawn.
        /// </summary>
        private SLButtonInfo[] m_Buttons;
        /// <summary>
        /// The target under the finger between touch-down and touch-up; the touch-up handler acts
        /// on it and then resets it to None.
        /// </summary>
        private SLButtons    m_CurrentButton;
        /// <summary>
        /// Starts at its default, Language, which matches the selected Japanese button the
        /// constructor puts in slot 9.
        /// </summary>
        private SLButtonTypes m_CurrentButtonClass;

        // 文字認識結果
        private RecogResult[] m_Candidates = new RecogResult[MaxNumberOfCandidates];
        /// <summary>
        /// Count of valid entries at the front of m_Candidates; zero means no candidates are shown.
        /// PrevNumberOfCandidates keeps the count before the latest recognition so DrawCandidates
        /// can tell whether the slot for the character is already open.
        /// </summary>
        private int NumberOfCandidates;
        private int PrevNumberOfCandidates;
        
        // 各キャンバスの描画領域
        private Rectangle[] m_CanvasPosition = new Rectangle[NumberOfCanvas];

        // キャンバスに表示するビットマップ
        private Bitmap[,] m_bmCandidates = new Bitmap[MaxNumberOfCandidates,NumberOfCanvas];
        /// <summary>
        /// Scratch bitmap the size of one sentence frame, redrawn for each character and uploaded
        /// into the frame left of the cursor.
        /// </summary>
        private Bitmap   m_bmSentenceCharImage;
        /// <summary>
        /// Preview boxes on the debug form, each showing the normal image of one candidate.
        /// </summary>
        private PictureBox[] m_pbCandidates =  new PictureBox[MaxNumberOfCandidates];

        // キャンバスイメージを作成する BackBrush と Font

        private SolidBrush m_brUnselectedCandidateBack = 
            new SolidBrush(Color.FromArgb(0xBD,0xE2,0xFF));
        /// <summary>
        /// Candidate colours are swapped between the two looks: the normal image uses the light
        /// background with black text, the pressed image a black background with the light colour
        /// as text.
        /// </summary>
        private Brush      m_brUnselectedCandidateFont =
            Brushes.Black;

        private Brush      m_brSelectedCandidateBack   =
            Brushes.Black;
        private SolidBrush m_brSelectedCandidateFont   = 
            new SolidBrush(Color.FromArgb(0xBD,0xE2,0xFF));

        private Brush      m_brSentenceBack = Brushes.White;
        /// <summary>
        /// Sentence frames get a white background with a light box behind the glyph; committed
        /// characters are drawn in black and the character in progress in blue.
        /// </summary>
        private Brush      m_brSentenceFontBack =
            new SolidBrush(Color.FromArgb(0xBD,0xE2,0xFF));
        private Brush      m_brFixedSentenceFont =
            Brushes.Black;
        private Brush      m_brUnfixedSentenceFont =
            Brushes.Blue;

        /// <summary>
        /// Candidate fonts; the Fixed fonts below are the larger sizes used in the sentence row.
        /// CreateCharImage picks half-width first, then Chinese, then Korean, and Japanese
        /// otherwise.
        /// </summary>
        private Font m_SLFontJp = new Font("メイリオ", 28.0F);
        private Font m_SLFontCh = new Font("SimSun", 32.0F);
        private Font m_SLFontKr = new Font("GulimChe", 32.0F);
        private Font m_SLFontHW = new Font("ＭＳ ゴシック", 32.0F);
        private Font m_SLFixedFontJp = new Font("メイリオ", 32.0F);
        private Font m_SLFixedFontCh = new Font("SimSun", 36.0F);
        private Font m_SLFixedFontKr = new Font("GulimChe", 36.0F);
        private Font m_SLFixedFontHW = new Font("ＭＳ ゴシック", 36.0F);
        /// <summary>
        /// Box sizes used for full-width and half-width spaces, since a space has no glyph for
        /// MeasureString to size.
        /// </summary>
        private SizeF m_szFullWidthSpace = new SizeF(58,69);
        private SizeF m_szHalfWidthSpace = new SizeF(40,54);

        // オーバーレイメッセージ維持のタイマー
        private System.Windows.Forms.Timer m_tmrOverlayMsg = new System.Windows.Forms.Timer();
        /// <summary>
        /// Cursor slot 0 to 10, the index in m_Sentence before which new text goes; it changes only
        /// through SetCursorPosition, which also moves the cursor line on the panel.
        /// </summary>
        private int m_nCursorPosition;

        // テキスト領域
    
        private List<RecogResult> m_Sentence = new List<RecogResult>();
        /// <summary>
        /// The ten visible character frames of the sentence row; the outer bounds below widen the
        /// tap zones of the first and last cursor positions beyond the frames.
        /// </summary>
        private Rectangle[] m_SentenceFrame = new Rectangle[MaxLengthOfSentence];
        private int        m_nSentenceOutFrameLeft = 53;
        private int        m_nSentenceOutFrameRight= 697;
        /// <summary>
        /// A second row of frames with the same spacing at y 720, used as a stash: when no
        /// character is in progress, stash frame i holds the image of m_Sentence[i], so the tail
        /// can be shifted right for an insertion and restored.
        /// </summary>
        private Rectangle[] m_StoredSentenceFrame = new Rectangle[MaxLengthOfSentence];

        /// <summary>
        /// While this object lives the named mutex exists, so a later launch gets createdNew false
        /// in the constructor.
        /// </summary>
        private Mutex AppMutex;
        uint MsgNotifyMultiStart;

        private int CursorPosition
        {
            get { return m_nCursorPosition; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Handles the command line, enforces a single instance, reads the tray-icon setting,
        /// builds the controls and fills the button and frame tables; recognizer and panel setup
        /// wait for OnFormLoad.
        /// </summary>
        public SLChrPadForm()
        {
            // Registered first because both the second-launch path below and WndProc compare
            // against this id.
            IntPtr winmsg1 = Marshal.StringToBSTR(MsgStrNotifyMultiStart);
            MsgNotifyMultiStart = RegisterWindowMessage(winmsg1);
            Marshal.FreeBSTR(winmsg1);

            // 引数チェック

            WindowsFormsApplicationBase app = new WindowsFormsApplicationBase();

            bool bShowIcon = false;

            // Only the first argument is examined, compared in lower case: /quit ends every other
            // process of this program and exits, /showicon makes the tray icon visible.
            if(app.CommandLineArgs.Count > 0)
            {
                if(app.CommandLineArgs[0].ToLower().Equals("/quit"))
                {
                    Process myProc = Process.GetCurrentProcess();

                    Trace.WriteLine("myProc Id="+myProc.Id.ToString());

                    string pname = myProc.ProcessName;

                    // Removes a ".vshost" part of the process name, if present, so the name
                    // searched for below is the plain one.
                    int loc = pname.IndexOf(".vshost", StringComparison.CurrentCultureIgnoreCase);
                    if(loc >= 0)
                    {
                        pname = pname.Remove(loc);
                    }

                    // Every process with the same name except this one is killed; this process
                    // then exits with code 0 without creating any form controls.
                    Process[] procs = Process.GetProcessesByName(pname);

                    for (int i = 0; i<procs.Length; i++)
                    {
                        Trace.WriteLine("procs["+i.ToString()+"] Id="+procs[i].Id.ToString());
                        if(procs[i].Id != myProc.Id)
                        {
                            Trace.WriteLine("> Terminate");
                            procs[i].Kill();
                        }
                    }

                    Environment.Exit(0);
                }

                if(app.CommandLineArgs[0].ToLower().Equals("/showicon"))
                {
                    bShowIcon = true;
                }
            }

            // 常駐しているかのチェック

            bool FirstLaunch = true;

            try
            {
                // createdNew comes back false when the named mutex already exists, meaning another
                // instance is running; an exception while creating it shows a fatal message and
                // exits with code 2.
                AppMutex = new Mutex(true,SLMutexName,out FirstLaunch);
            }
            catch(System.Exception e)
            {
                MessageBox.Show(Properties.Resources.ErrMsgFatal+"\n\n"+e.Message);
                Environment.Exit(2);
            }

            // 既に常駐している？

            if(!FirstLaunch)
            {
                // The running instance is found by caption, which OnFormLoad sets to the assembly
                // title; the caption is passed as an ANSI string in unmanaged memory freed right
                // after the call.
                IntPtr winCaption = Marshal.StringToCoTaskMemAnsi(GetAssemblyTitle());
                IntPtr hSLChrPadForm = FindWindow(IntPtr.Zero, winCaption);
                Marshal.FreeCoTaskMem(winCaption);

                // Comparing with this form's handle keeps the message from going to the window of
                // the launch that is about to exit; the running instance reacts in WndProc with a
                // balloon and a reconnect.
                if((hSLChrPadForm != IntPtr.Zero) && (hSLChrPadForm != this.Handle))
                {
                    PostMessage(hSLChrPadForm, MsgNotifyMultiStart, new IntPtr(0), new IntPtr(0));
                }

                Environment.Exit(0);
            }

            // レジストリから設定情報を取得
            RegistryKey rkey = Registry.CurrentUser;
            try{
                // OpenSubKey returns null when the key is missing, which skips the settings block
                // below.
                rkey = rkey.OpenSubKey("Software\\SHARP\\SubLCD\\SLChrPad");
            }
            catch(System.Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            if(rkey != null)
            {
                UInt32 temp = 0;

                try{
                    // A ShowIcon value above zero shows the icon even without /showicon; a missing
                    // value reads as 0, and a value that fails to convert is traced and ignored.
                    temp = Convert.ToUInt32(rkey.GetValue("ShowIcon", 0));
                }
                catch(System.Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                if(temp > 0) bShowIcon = true;

                rkey.Close();
            }

            // Must run before the icon and the handlers are touched, since it creates notifyIcon1
            // and all other controls.
            InitializeComponent();

            if(bShowIcon)
            {
                notifyIcon1.Visible = true;
            }

            addList        = new AddList       (Log);
            setupSP        = new SetupSP       (SetupSubPanel);
            insTextbox     = new InsTextbox    (InsertToTextbox);
            enblCanvas     = new EnblCanvas    (EnableCanvas);
            selBtnType     = new SelBtnType    (SelectButtonType);
            drawBtn        = new DrawBtn       (DrawButton);
            drawLCanvas    = new DrawLCanvas   (DrawLocalCanvas);
            clrCanvas      = new ClrCanvas     (ClearCanvas);
            drawCand       = new DrawCand      (DrawCandidates);
            clrCand        = new ClrCand       (ClearCandidates);
            fixRecog       = new FixRecog      (FixRecognition);
            clrSentence    = new ClrSentence   (ClearSentence);
            setCursorPos   = new SetCursorPos  (SetCursorPosition);
            showOverlayMsg = new ShowOverlayMsg(ShowOverlayMessage);
            clrOverlayMsg  = new ClrOverlayMsg (ClearOverlayMessage);
            // The overlay timer's handler is attached once; each alert only restarts the timer.
            m_tmrOverlayMsg.Tick += new EventHandler(tmrOverlayMsg_Tick);

            // 定数
            m_Buttons = new SLButtonInfo[NumberOfButtons];

            // Fixed panel layout: position is where each button appears, image0 and image1 where
            // its released and pressed pictures sit on the base layer.
            m_Buttons[0].button = SLButtons.Close;
            m_Buttons[0].position = new Rectangle(730,42,74,68);
            m_Buttons[0].image0 =   new Point(774,600);
            m_Buttons[0].image1 =   new Point(774,668);

            // Enter and Paste share one rectangle and only one of them sits in slot
            // EnterPasteButtonIndex at a time, so the same spot acts as Enter while the sentence
            // is empty and as Paste otherwise.
            m_EnterButton.button = SLButtons.Enter;
            m_EnterButton.position = new Rectangle(598,105,106,60);
            m_EnterButton.image0 =   new Point(424,480);
            m_EnterButton.image1 =   new Point(424,540);

            m_PasteButton.button = SLButtons.Paste;
            m_PasteButton.position = new Rectangle(598,105,106,60);
            m_PasteButton.image0 =   new Point(530,480);
            m_PasteButton.image1 =   new Point(530,540);

            m_Buttons [EnterPasteButtonIndex] = m_EnterButton;

            m_Buttons[2].button = SLButtons.Backspace;
            m_Buttons[2].position = new Rectangle(492,105,106,60);
            m_Buttons[2].image0 =   new Point(742,480);
            m_Buttons[2].image1 =   new Point(742,540);

            m_Buttons[3].button = SLButtons.Space;
            m_Buttons[3].position = new Rectangle(386,105,106,60);
            m_Buttons[3].image0 =   new Point(636,480);
            m_Buttons[3].image1 =   new Point(636,540);

            // The candidate buttons' image points lie in a column that DrawCandidates overwrites
            // with freshly rendered candidate bitmaps, so the ordinary copy in DrawButton shows
            // the current candidates.
            m_Buttons[4].button = SLButtons.Candidate1;
            m_Buttons[4].position = new Rectangle(743,157,48,48);
            m_Buttons[4].image0 =   new Point(964,  4);
            m_Buttons[4].image1 =   new Point(964,284);

            m_Buttons[5].button = SLButtons.Candidate2;
            m_Buttons[5].position = new Rectangle(743,213,48,48);
            m_Buttons[5].image0 =   new Point(964, 60);
            m_Buttons[5].image1 =   new Point(964,340);

            m_Buttons[6].button = SLButtons.Candidate3;
            m_Buttons[6].position = new Rectangle(743,269,48,48);
            m_Buttons[6].image0 =   new Point(964,116);
            m_Buttons[6].image1 =   new Point(964,396);

            m_Buttons[7].button = SLButtons.Candidate4;
            m_Buttons[7].position = new Rectangle(743,325,48,48);
            m_Buttons[7].image0 =   new Point(964,172);
            m_Buttons[7].image1 =   new Point(964,452);

            m_Buttons[8].button = SLButtons.Candidate5;
            m_Buttons[8].position = new Rectangle(743,381,48,48);
            m_Buttons[8].image0 =   new Point(964,228);
            m_Buttons[8].image1 =   new Point(964,508);

            // The three language variants share one rectangle in slot 9; each mode button likewise
            // has a selected and an unselected variant at the same place.
            m_UnselectedJapaneseButton.button = SLButtons.UnselectedJapanese;
            m_UnselectedJapaneseButton.position = new Rectangle(44,145,106,60);
            m_UnselectedJapaneseButton.image0 = new Point(854, 0);
            m_UnselectedJapaneseButton.image1 = new Point(854,60);

            m_SelectedJapaneseButton.button = SLButtons.SelectedJapanese;
            m_SelectedJapaneseButton.position = new Rectangle(44,145,106,60);
            m_SelectedJapaneseButton.image0 = new Point(854,120);
            m_SelectedJapaneseButton.image1 = new Point(854,180);

            m_UnselectedChineseButton.button = SLButtons.UnselectedChinese;
            m_UnselectedChineseButton.position = new Rectangle(44,145,106,60);
            m_UnselectedChineseButton.image0 = new Point(854,240);
            m_UnselectedChineseButton.image1 = new Point(854,300);

            m_SelectedChineseButton.button = SLButtons.SelectedChinese;
            m_SelectedChineseButton.position = new Rectangle(44,145,106,60);
            m_SelectedChineseButton.image0 = new Point(854,360);
            m_SelectedChineseButton.image1 = new Point(854,420);

            m_UnselectedKoreanButton.button = SLButtons.UnselectedKorean;
            m_UnselectedKoreanButton.position = new Rectangle(44,145,106,60);
            m_UnselectedKoreanButton.image0 = new Point(854,480);
            m_UnselectedKoreanButton.image1 = new Point(854,540);

            m_SelectedKoreanButton.button = SLButtons.SelectedKorean;
            m_SelectedKoreanButton.position = new Rectangle(44,145,106,60);
            m_SelectedKoreanButton.image0 = new Point(854,600);
            m_SelectedKoreanButton.image1 = new Point(854,660);

            m_UnselectedAlphabetButton.button = SLButtons.UnselectedAlphabet;
            m_UnselectedAlphabetButton.position = new Rectangle(44,205,106,60);
            m_UnselectedAlphabetButton.image0 = new Point(0,480);
            m_UnselectedAlphabetButton.image1 = new Point(0,540);

            m_SelectedAlphabetButton.button = SLButtons.SelectedAlphabet;
            m_SelectedAlphabetButton.position = new Rectangle(44,205,106,60);
            m_SelectedAlphabetButton.image0 = new Point(0,600);
            m_SelectedAlphabetButton.image1 = new Point(0,660);

            m_UnselectedNumericButton.button = SLButtons.UnselectedNumeric;
            m_UnselectedNumericButton.position = new Rectangle(44,265,106,60);
            m_UnselectedNumericButton.image0 = new Point(106,480);
            m_UnselectedNumericButton.image1 = new Point(106,540);

            m_SelectedNumericButton.button = SLButtons.SelectedNumeric;
            m_SelectedNumericButton.position = new Rectangle(44,265,106,60);
            m_SelectedNumericButton.image0 = new Point(106,600);
            m_SelectedNumericButton.image1 = new Point(106,660);

            m_UnselectedSymbolButton.button = SLButtons.UnselectedSymbol;
            m_UnselectedSymbolButton.position = new Rectangle(44,325,106,60);
            m_UnselectedSymbolButton.image0 = new Point(212,480);
            m_UnselectedSymbolButton.image1 = new Point(212,540);

            m_SelectedSymbolButton.button = SLButtons.SelectedSymbol;
            m_SelectedSymbolButton.position = new Rectangle(44,325,106,60);
            m_SelectedSymbolButton.image0 = new Point(212,600);
            m_SelectedSymbolButton.image1 = new Point(212,660);

            m_UnselectedHalfWidthButton.button = SLButtons.UnselectedHalfWidth;
            m_UnselectedHalfWidthButton.position = new Rectangle(44,385,106,60);
            m_UnselectedHalfWidthButton.image0 = new Point(318,480);
            m_UnselectedHalfWidthButton.image1 = new Point(318,540);

            m_SelectedHalfWidthButton.button = SLButtons.SelectedHalfWidth;
            m_SelectedHalfWidthButton.position = new Rectangle(44,385,106,60);
            m_SelectedHalfWidthButton.image0 = new Point(318,600);
            m_SelectedHalfWidthButton.image1 = new Point(318,660);

            // Starting state: the language group selected with Japanese, all character-type modes
            // unselected and half-width off, matching the recognizer settings made in OnFormLoad.
            m_Buttons[LanguageButtonIndex]  = m_SelectedJapaneseButton;
            m_Buttons[AlphabetButtonIndex]  = m_UnselectedAlphabetButton;
            m_Buttons[NumericButtonIndex]   = m_UnselectedNumericButton;
            m_Buttons[SymbolButtonIndex]    = m_UnselectedSymbolButton;
            m_Buttons[HalfWidthButtonIndex] = m_UnselectedHalfWidthButton;

            // Two 268-pixel square canvases side by side at y 171; component events give
            // coordinates relative to these rectangles, and VerifyButton uses them for the Canvas0
            // and Canvas1 zones.
            m_CanvasPosition[0].X = 156;
            m_CanvasPosition[1].X = 430;

            m_CanvasPosition[0].Y =
                m_CanvasPosition[1].Y = 171;

            m_CanvasPosition[0].Width =
                m_CanvasPosition[1].Width = 268;

            m_CanvasPosition[0].Height =
                m_CanvasPosition[1].Height = 268;

            // Frame i of the sentence row starts at x = 67 + 62i, so the frames run from 67 to 681
            // with 6-pixel gaps; stash frame i starts at x = 62i, y 720. For i = 9 that gives x
            // 625 and x 558.
            for(int i=0; i<MaxLengthOfSentence;i++)
            {
                m_SentenceFrame[i] = new Rectangle(67+62*i,34,56,56);
                m_StoredSentenceFrame[i] = new Rectangle(62*i,720,56,56);
            }
        }
        #endregion

        #region デザイナ

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the hidden debug form: tray icon with its menu, log list with filter check boxes,
        /// debug handle box, preview canvas and candidate boxes; the form starts minimized and out
        /// of the taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SLChrPadForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuShowForm = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuVersionInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuAppExit = new System.Windows.Forms.ToolStripMenuItem();
            this.SLLogList = new System.Windows.Forms.ListBox();
            this.pictCandidate1 = new System.Windows.Forms.PictureBox();
            this.pictCandidate2 = new System.Windows.Forms.PictureBox();
            this.pictCandidate3 = new System.Windows.Forms.PictureBox();
            this.pictCandidate4 = new System.Windows.Forms.PictureBox();
            this.pictCandidate5 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textHwnd = new System.Windows.Forms.TextBox();
            this.checkSPAEvent = new System.Windows.Forms.CheckBox();
            this.checkSPACall = new System.Windows.Forms.CheckBox();
            this.checkRecogResult = new System.Windows.Forms.CheckBox();
            this.checkSPATouchEvent = new System.Windows.Forms.CheckBox();
            this.checkSPAComponentEvent = new System.Windows.Forms.CheckBox();
            this.checkSaveLog = new System.Windows.Forms.CheckBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.checkDrawLocalCanvas = new System.Windows.Forms.CheckBox();
            this.SLCanvas = new System.Windows.Forms.PictureBox();
            this.buttonSaveFrame0 = new System.Windows.Forms.Button();
            this.checkButtonEvent = new System.Windows.Forms.CheckBox();
            this.checkRecogDebug = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SLCanvas)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "ExampleVendor 手書き文字入力パッド";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuShowForm,
            this.ToolStripMenuVersionInfo,
            this.ToolStripMenuAppExit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 70);
            // 
            // ToolStripMenuShowForm
            // 
            this.ToolStripMenuShowForm.Name = "ToolStripMenuShowForm";
            this.ToolStripMenuShowForm.Size = new System.Drawing.Size(160, 22);
            this.ToolStripMenuShowForm.Text = "フォーム表示";
            this.ToolStripMenuShowForm.Click += new System.EventHandler(this.ToolStripMenuShowForm_Click);
            // 
            // ToolStripMenuVersionInfo
            // 
            this.ToolStripMenuVersionInfo.Name = "ToolStripMenuVersionInfo";
            this.ToolStripMenuVersionInfo.Size = new System.Drawing.Size(160, 22);
            this.ToolStripMenuVersionInfo.Text = "バージョン情報";
            this.ToolStripMenuVersionInfo.Click += new System.EventHandler(this.ToolStripMenuVersionInfo_Click);
            // 
            // ToolStripMenuAppExit
            // 
            this.ToolStripMenuAppExit.Name = "ToolStripMenuAppExit";
            this.ToolStripMenuAppExit.Size = new System.Drawing.Size(160, 22);
            this.ToolStripMenuAppExit.Text = "終了";
            this.ToolStripMenuAppExit.Click += new System.EventHandler(this.ToolStripMenuAppExit_Click);
            // 
            // SLLogList
            // 
            this.SLLogList.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SLLogList.FormattingEnabled = true;
            this.SLLogList.HorizontalScrollbar = true;
            this.SLLogList.ItemHeight = 18;
            this.SLLogList.Location = new System.Drawing.Point(12, 12);
            this.SLLogList.Name = "SLLogList";
            this.SLLogList.Size = new System.Drawing.Size(320, 310);
            this.SLLogList.TabIndex = 1;
            // 
            // pictCandidate1
            // 
            this.pictCandidate1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pictCandidate1.Location = new System.Drawing.Point(393, 308);
            this.pictCandidate1.Name = "pictCandidate1";
            this.pictCandidate1.Size = new System.Drawing.Size(48, 48);
            this.pictCandidate1.TabIndex = 3;
            this.pictCandidate1.TabStop = false;
            // 
            // pictCandidate2
            // 
            this.pictCandidate2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pictCandidate2.Location = new System.Drawing.Point(447, 308);
            this.pictCandidate2.Name = "pictCandidate2";
            this.pictCandidate2.Size = new System.Drawing.Size(48, 48);
            this.pictCandidate2.TabIndex = 4;
            this.pictCandidate2.TabStop = false;
            // 
            // pictCandidate3
            // 
            this.pictCandidate3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pictCandidate3.Location = new System.Drawing.Point(501, 308);
            this.pictCandidate3.Name = "pictCandidate3";
            this.pictCandidate3.Size = new System.Drawing.Size(48, 48);
            this.pictCandidate3.TabIndex = 5;
            this.pictCandidate3.TabStop = false;
            // 
            // pictCandidate4
            // 
            this.pictCandidate4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pictCandidate4.Location = new System.Drawing.Point(555, 308);
            this.pictCandidate4.Name = "pictCandidate4";
            this.pictCandidate4.Size = new System.Drawing.Size(48, 48);
            this.pictCandidate4.TabIndex = 6;
            this.pictCandidate4.TabStop = false;
            // 
            // pictCandidate5
            // 
            this.pictCandidate5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pictCandidate5.Location = new System.Drawing.Point(609, 308);
            this.pictCandidate5.Name = "pictCandidate5";
            this.pictCandidate5.Size = new System.Drawing.Size(48, 48);
            this.pictCandidate5.TabIndex = 7;
            this.pictCandidate5.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(9, 521);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 18);
            this.label1.TabIndex = 9;
            this.label1.Text = "デバッグ用ウィンドウハンドル";
            // 
            // textHwnd
            // 
            this.textHwnd.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textHwnd.Location = new System.Drawing.Point(12, 542);
            this.textHwnd.MaxLength = 8;
            this.textHwnd.Name = "textHwnd";
            this.textHwnd.Size = new System.Drawing.Size(132, 25);
            this.textHwnd.TabIndex = 10;
            // 
            // checkSPAEvent
            // 
            this.checkSPAEvent.AutoSize = true;
            this.checkSPAEvent.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkSPAEvent.Location = new System.Drawing.Point(12, 400);
            this.checkSPAEvent.Name = "checkSPAEvent";
            this.checkSPAEvent.Size = new System.Drawing.Size(150, 22);
            this.checkSPAEvent.TabIndex = 5;
            this.checkSPAEvent.Text = "その他のSPA イベント";
            this.checkSPAEvent.UseVisualStyleBackColor = true;
            // 
            // checkSPACall
            // 
            this.checkSPACall.AutoSize = true;
            this.checkSPACall.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkSPACall.Location = new System.Drawing.Point(12, 424);
            this.checkSPACall.Name = "checkSPACall";
            this.checkSPACall.Size = new System.Drawing.Size(114, 22);
            this.checkSPACall.TabIndex = 6;
            this.checkSPACall.Text = "SPA API コール";
            this.checkSPACall.UseVisualStyleBackColor = true;
            // 
            // checkRecogResult
            // 
            this.checkRecogResult.AutoSize = true;
            this.checkRecogResult.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkRecogResult.Location = new System.Drawing.Point(12, 448);
            this.checkRecogResult.Name = "checkRecogResult";
            this.checkRecogResult.Size = new System.Drawing.Size(99, 22);
            this.checkRecogResult.TabIndex = 7;
            this.checkRecogResult.Text = "文字認識結果";
            this.checkRecogResult.UseVisualStyleBackColor = true;
            // 
            // checkSPATouchEvent
            // 
            this.checkSPATouchEvent.AutoSize = true;
            this.checkSPATouchEvent.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkSPATouchEvent.Location = new System.Drawing.Point(12, 328);
            this.checkSPATouchEvent.Name = "checkSPATouchEvent";
            this.checkSPATouchEvent.Size = new System.Drawing.Size(134, 22);
            this.checkSPATouchEvent.TabIndex = 2;
            this.checkSPATouchEvent.Text = "SPAタッチイベント";
            this.checkSPATouchEvent.UseVisualStyleBackColor = true;
            // 
            // checkSPAComponentEvent
            // 
            this.checkSPAComponentEvent.AutoSize = true;
            this.checkSPAComponentEvent.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkSPAComponentEvent.Location = new System.Drawing.Point(12, 376);
            this.checkSPAComponentEvent.Name = "checkSPAComponentEvent";
            this.checkSPAComponentEvent.Size = new System.Drawing.Size(182, 22);
            this.checkSPAComponentEvent.TabIndex = 4;
            this.checkSPAComponentEvent.Text = "SPAコンポーネントイベント";
            this.checkSPAComponentEvent.UseVisualStyleBackColor = true;
            // 
            // checkSaveLog
            // 
            this.checkSaveLog.AutoSize = true;
            this.checkSaveLog.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkSaveLog.Location = new System.Drawing.Point(12, 472);
            this.checkSaveLog.Name = "checkSaveLog";
            this.checkSaveLog.Size = new System.Drawing.Size(111, 22);
            this.checkSaveLog.TabIndex = 8;
            this.checkSaveLog.Text = "ファイルに保存";
            this.checkSaveLog.UseVisualStyleBackColor = true;
            this.checkSaveLog.CheckedChanged += new System.EventHandler(this.checkSaveLog_CheckedChanged);
            // 
            // buttonClear
            // 
            this.buttonClear.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonClear.Location = new System.Drawing.Point(257, 328);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 25);
            this.buttonClear.TabIndex = 4;
            this.buttonClear.Text = "クリア";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // checkDrawLocalCanvas
            // 
            this.checkDrawLocalCanvas.AutoSize = true;
            this.checkDrawLocalCanvas.Location = new System.Drawing.Point(393, 12);
            this.checkDrawLocalCanvas.Name = "checkDrawLocalCanvas";
            this.checkDrawLocalCanvas.Size = new System.Drawing.Size(135, 16);
            this.checkDrawLocalCanvas.TabIndex = 12;
            this.checkDrawLocalCanvas.Text = "ローカルキャンバスに描く";
            this.checkDrawLocalCanvas.UseVisualStyleBackColor = true;
            // 
            // SLCanvas
            // 
            this.SLCanvas.BackColor = System.Drawing.Color.White;
            this.SLCanvas.Location = new System.Drawing.Point(393, 34);
            this.SLCanvas.Name = "SLCanvas";
            this.SLCanvas.Size = new System.Drawing.Size(268, 268);
            this.SLCanvas.TabIndex = 11;
            this.SLCanvas.TabStop = false;
            // 
            // buttonSaveFrame0
            // 
            this.buttonSaveFrame0.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonSaveFrame0.Location = new System.Drawing.Point(232, 542);
            this.buttonSaveFrame0.Name = "buttonSaveFrame0";
            this.buttonSaveFrame0.Size = new System.Drawing.Size(100, 25);
            this.buttonSaveFrame0.TabIndex = 11;
            this.buttonSaveFrame0.Text = "Frame0を保存";
            this.buttonSaveFrame0.UseVisualStyleBackColor = true;
            this.buttonSaveFrame0.Click += new System.EventHandler(this.buttonSaveFrame0_Click);
            // 
            // checkButtonEvent
            // 
            this.checkButtonEvent.AutoSize = true;
            this.checkButtonEvent.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkButtonEvent.Location = new System.Drawing.Point(12, 352);
            this.checkButtonEvent.Name = "checkButtonEvent";
            this.checkButtonEvent.Size = new System.Drawing.Size(111, 22);
            this.checkButtonEvent.TabIndex = 3;
            this.checkButtonEvent.Text = "ボタンイベント";
            this.checkButtonEvent.UseVisualStyleBackColor = true;
            // 
            // checkRecogDebug
            // 
            this.checkRecogDebug.AutoSize = true;
            this.checkRecogDebug.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkRecogDebug.Location = new System.Drawing.Point(12, 496);
            this.checkRecogDebug.Name = "checkRecogDebug";
            this.checkRecogDebug.Size = new System.Drawing.Size(183, 22);
            this.checkRecogDebug.TabIndex = 13;
            this.checkRecogDebug.Text = "文字認識デバッグデータ保存";
            this.checkRecogDebug.UseVisualStyleBackColor = true;
            this.checkRecogDebug.CheckedChanged += new System.EventHandler(this.checkRecogDebug_CheckedChanged);
            // 
            // SLChrPadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 587);
            this.Controls.Add(this.checkRecogDebug);
            this.Controls.Add(this.checkButtonEvent);
            this.Controls.Add(this.buttonSaveFrame0);
            this.Controls.Add(this.SLCanvas);
            this.Controls.Add(this.checkDrawLocalCanvas);
            this.Controls.Add(this.checkSPATouchEvent);
            this.Controls.Add(this.checkSPAEvent);
            this.Controls.Add(this.textHwnd);
            this.Controls.Add(this.checkSaveLog);
            this.Controls.Add(this.checkSPAComponentEvent);
            this.Controls.Add(this.checkRecogResult);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkSPACall);
            this.Controls.Add(this.pictCandidate1);
            this.Controls.Add(this.SLLogList);
            this.Controls.Add(this.pictCandidate4);
            this.Controls.Add(this.pictCandidate3);
            this.Controls.Add(this.pictCandidate2);
            this.Controls.Add(this.pictCandidate5);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SLChrPadForm";
            this.ShowInTaskbar = false;
            this.Text = "SLChrPad";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCandidate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SLCanvas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The message registered in the constructor arrives when a second launch finds this
        /// window; it shows a balloon and asks the panel wrapper to reconnect, logging the state
        /// returned. Every message, this one included, still reaches the base procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if(m.Msg == MsgNotifyMultiStart)
            {
                notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                notifyIcon1.BalloonTipTitle = GetAssemblyDescription();
                notifyIcon1.BalloonTipText = "再接続します。";
                notifyIcon1.ShowBalloonTip(2000);
                if(m_SPA != null)
                {
                    string logStr = "Reconnect() ";

                    SLSPAWrapper.SPA_HANDLE_STATE res = m_SPA.Reconnect();
                    Log(SLLogType.SPACall,   logStr+res.ToString());
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The constructor searches windows by this title and OnFormLoad gives it to the form, so
        /// both sides read the same attribute.
        /// </summary>
        private string GetAssemblyTitle()
        {
            AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),typeof(AssemblyTitleAttribute));

            return title.Title;
        }

        private string GetAssemblyDescription()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyDescriptionAttribute asmdes = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(asm,typeof(AssemblyDescriptionAttribute));

            return asmdes.Description;
        }

        /// <summary>
        /// Product version from the version resource of the running assembly, shown in the version
        /// balloon.
        /// </summary>
        private string GetVersion()
        {
            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return fi.ProductVersion;
        }

        private string GetAssemblyCopyright()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyCopyrightAttribute asmcopy = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asm,typeof(AssemblyCopyrightAttribute));

            return asmcopy.Copyright;
        }

        #region フォームイベントハンドラ

        // ロードイベント

        private void OnFormLoad(Object sender, EventArgs args)
        {
            // The window is recreated when the tray menu shows it in the taskbar, and some
            // runtimes raise Load again then; the engine and the panel are set up only once.
            this.Load -= new System.EventHandler(this.OnFormLoad);

            // 文字認識エンジン初期化

            Int16 ret;
            Int16 ret2;

            // The recognizer is started before anything else; either its own result or the status
            // in ret2 not being success shows the status in hex and exits with code 1.
            ret = m_Recognizer.HWR_sInitSystem(out ret2);
            if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS
                ||ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
            {
                string s;

                s = Properties.Resources.ErrMsgHWRInitFailed;
                s+= "\n\n";
                s+= Properties.Resources.ErrStatus;
                s+= ret2.ToString("X4");

                MessageBox.Show(s);
                Environment.Exit(1);
            }

            // Automatic character type and Japanese match the button state set up in the
            // constructor.
            m_Recognizer.CharType = SLRecognizer.CharTypes.Auto;
            m_Recognizer.Language = LocaleID.Japanese;

            // SPA初期化

            m_SPAEventCallback = new SPAEventCallback(OnSPAEvent);
            IntPtr SPAEventProc = Marshal.GetFunctionPointerForDelegate(m_SPAEventCallback);

            if(!m_SPA.Initialize(SPAEventProc))
            {
                string s;
                s = Properties.Resources.ErrMsgSPAInitFailed;

                MessageBox.Show(s);
                Environment.Exit(1);
            }
            // SPAState follows the wrapper's handle state: running after Initialize, then
            // connected, presented and back again as OnSPAEvent receives events.
            SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_RUNNING;

            // Acquire must succeed after Initialize; a status other than S_OK is shown in hex and
            // the process exits with code 1.
            int status = m_SPA.Acquire();

            if(status != SLSPAWrapper.S_OK)
            {
                string s;
                s = Properties.Resources.ErrMsgSPAAcquireFailed;
                s+= "(" + status.ToString("X4") + "h)";

                MessageBox.Show(s);
                Environment.Exit(1);
            }

            // Lets the candidate loops address the five preview boxes by index.
            m_pbCandidates[0] = pictCandidate1;
            m_pbCandidates[1] = pictCandidate2;
            m_pbCandidates[2] = pictCandidate3;
            m_pbCandidates[3] = pictCandidate4;
            m_pbCandidates[4] = pictCandidate5;

            // Two bitmaps per candidate, sized from its button rectangle (48 by 48): second index
            // 0 is the normal image, 1 the pressed one; only the normal one is shown in the
            // preview box.
            for(int i=0; i<MaxNumberOfCandidates; i++)
            {
               for(int j=0; j<NumberOfCanvas; j++)
               {
                    m_bmCandidates[i,j] = new Bitmap(m_Buttons[TopCandidateButtonIndex+i].position.Width,
                                                     m_Buttons[TopCandidateButtonIndex+i].position.Height);
                }

                m_pbCandidates[i].Image = m_bmCandidates[i,0];

            }
            // Scratch image for one sentence frame, 56 by 56.
            m_bmSentenceCharImage = new Bitmap(m_SentenceFrame[0].Width,
                                                     m_SentenceFrame[0].Height);

            // レジストリを見て設定を読む

            RegistryKey rkey = Registry.CurrentUser;
            try{
                rkey = rkey.OpenSubKey("Software\\SHARP\\SubLCD\\SLChrPad");
            }
            catch(System.Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            if(rkey != null)
            {
                UInt32 temp = 0;

                try{
                    // A RecogDebug value above zero ticks the debug box; setting Checked raises
                    // CheckedChanged, which opens the debug writer.
                    temp = Convert.ToUInt32(rkey.GetValue("RecogDebug", 0));
                }
                catch(System.Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                if(temp > 0)
                {
                    checkRecogDebug.Checked = true;
                }

                rkey.Close();
            }

            // ウィンドウの設定

            Text = GetAssemblyTitle();
            // The form stays hidden; only the tray menu shows it.
            Visible = false;
        }

        /// <summary>
        /// Closing from the title bar only hides the form again; only the tray Exit item, which
        /// sets ForceExit first, lets the close reach OnFormClosed.
        /// </summary>
        private void OnFormClosing(Object sender, FormClosingEventArgs e)
        {
            if(!ForceExit)
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
                Visible = false;
            }
        }

        private void OnFormClosed(Object sender, FormClosedEventArgs e)
        {
            // Shutdown order: close the open log files, remove the tray icon, stop the recognizer
            // and dispose the panel wrapper.
            if(checkSaveLog.Checked)
            {
                CloseLogFile();
            }

            if(checkRecogDebug.Checked)
            {
                if(DebWriter != null)
                {
                    DebWriter.Close();
                }
            }

            notifyIcon1.Visible = false;

            m_Recognizer.HWR_sCloseSystem();

            m_SPA.Dispose();
        }

        private void ToolStripMenuShowForm_Click(object sender, EventArgs e)
        {
            Visible = true;
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            Activate();
        }

        private void ToolStripMenuVersionInfo_Click(object sender, EventArgs e)
        {
            notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon1.BalloonTipTitle = GetAssemblyDescription();
            notifyIcon1.BalloonTipText = "ver. " + GetVersion();
            notifyIcon1.BalloonTipText += "\n" + GetAssemblyCopyright();
            notifyIcon1.ShowBalloonTip(3000);
        }

        private void ToolStripMenuAppExit_Click(object sender, EventArgs e)
        {
            // ForceExit must be set before Close so OnFormClosing does not cancel.
            ForceExit = true;
            Close();
        }

        #endregion

        #region コールバック

        /// <summary>
        /// Entry point for every panel notification: ev picks the case, and param0 and param1 carry
        /// packed 16-bit fields. Work that touches controls or the panel goes through Invoke, while
        /// the form's state fields are read and written both here and inside the invoked methods.
        /// </summary>
        private void OnSPAEvent(IntPtr hSPA, UInt32 ev, UInt32 param0, UInt32 param1)
        {
            switch(ev)
            {
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_CONNECTED:
                {
                    // Connection events only move SPAState; a disconnect also clears SPAValid so
                    // the next presentation runs the per-presentation setup again.
                    SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_CONNECTED;

                    string logStr="SPA connected.";
                    this.Invoke(addList,SLLogType.SPAEvent,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_DISCONNECTED:
                {
                    SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_RUNNING;
                    SPAValid = false;

                    string logStr="SPA disconnected.";
                    this.Invoke(addList,SLLogType.SPAEvent,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_PRESENTED:
                {
                    SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_PRESENTED;

                    string logStr="Got display.";
                    this.Invoke(addList,SLLogType.SPAEvent,logStr);
                    // Gaining the display is what starts panel drawing: SetupSubPanel does the
                    // one-time setup on the first presentation and re-enables canvases and cursor
                    // whenever SPAValid is false.
                    this.Invoke(setupSP);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_UNPRESENTED:
                {
                    SPAState = SLSPAWrapper.SPA_HANDLE_STATE.SHS_CONNECTED;

                    string logStr="Lost display.";
                    this.Invoke(addList,SLLogType.SPAEvent,logStr);
                    break;
                }
                // Error notifications are only logged; no state changes.
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_ERROR:
                {
                    string logStr="Unknown error occured in SPA.";
                    this.Invoke(addList,SLLogType.Error,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_PROTOCOL_ERROR:
                {
                    string logStr="Protocol error occured in SPA.";
                    this.Invoke(addList,SLLogType.Error,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_NOT_ENOUGH_MEMORY:
                {
                    string logStr="Memory error occured in SPA.";
                    this.Invoke(addList,SLLogType.Error,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_QUEUE_OVERFLOW:
                {
                    string logStr="Queue overflow occured in SPA.";
                    this.Invoke(addList,SLLogType.Error,logStr);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_TOUCH_EVENT:
                {
                    // Touches are dropped until SetupSubPanel has finished for the current
                    // presentation.
                    if(!SPAValid)
                    {
                        break;
                    }

                    // 今回、タッチイベント座標は値域が 0~65535 に正規化されている
                    // この情報から画面座標を計算
                    
                    if((param0 & 0x0000ffff) != 0)  // SingleTouch 以外はエラー
                    {
                        break;
                    }
                        
                    // Coordinates are 16-bit fractions of the screen, x in the low half of param1
                    // and y in the high half: a raw x of 0x8000 gives half of ScreenWidth, and the
                    // largest raw value 0xFFFF stays just under the width.
                    UInt32 x = (param1 & 0x0000ffff) * m_SPA.ScreenWidth / 0x10000;
                    UInt32 y = ((param1 >> 16) & 0x0000ffff) * m_SPA.ScreenHeight / 0x10000;

                    string logStr="TouchDown("+x.ToString()+","+y.ToString()+")";
                    this.Invoke(addList,SLLogType.SPATouchEvent,logStr);

                    // タッチされた場所を特定
                    // キャンバスがタッチされた場合はメッセージを表示する
                   
                    m_CurrentButton = VerifyButton(x,y);
                    // A touch-down inside a canvas rectangle presses no button and shows the
                    // sentence-full alert instead; m_CurrentButton still records the canvas, so
                    // the move and up events treat it like any other target.
                    if((m_CurrentButton == SLButtons.Canvas0) || (m_CurrentButton == SLButtons.Canvas1))
                    {
                        this.Invoke(showOverlayMsg,MsgIdSentenceFull);
                        break;
                    }
                    // Any other target shows its pressed image and hides an alert that may still
                    // be up; for None DrawButton finds nothing and draws nothing.
                    this.Invoke(drawBtn,m_CurrentButton, ButtonState.Pressed);
                    this.Invoke(clrOverlayMsg);
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_TOUCH_MOVE:
                {
                    if(!SPAValid)
                    {
                        break;
                    }

                    // 今回、タッチイベント座標は値域が 0~65535 に正規化されている
                    // この情報から画面座標を計算
                    
                    if((param0 & 0x0000ffff) != 0)  // SingleTouch 以外はエラー
                    {
                        break;
                    }
                        
                    UInt32 x = (param1 & 0x0000ffff) * m_SPA.ScreenWidth / 0x10000;
                    UInt32 y = ((param1 >> 16) & 0x0000ffff) * m_SPA.ScreenHeight / 0x10000;

                    string logStr="TouchMove("+x.ToString()+","+y.ToString()+")";
                    this.Invoke(addList,SLLogType.SPATouchEvent,logStr);

                    // タッチされた場所を特定
                    SLButtons buttonNow = VerifyButton(x,y);
                    
                    // Sliding onto another target releases the old button and presses the new one,
                    // so the action at touch-up follows where the finger ends, not where it
                    // started.
                    if(buttonNow != m_CurrentButton)
                    {
                        this.Invoke(drawBtn,m_CurrentButton, ButtonState.Released);

                        m_CurrentButton = buttonNow; 

                        this.Invoke(drawBtn,m_CurrentButton, ButtonState.Pressed);
                    }

                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_TOUCH_UP:
                {
                    if(!SPAValid)
                    {
                        return;
                    }

                    // 今回、タッチイベント座標は値域が 0~65535 に正規化されている
                    // この情報から画面座標を計算
                    
                    if((param0 & 0x0000ffff) != 0)  // SingleTouch 以外はエラー
                    {
                        break;
                    }
                        
                    UInt32 x = (param1 & 0x0000ffff) * m_SPA.ScreenWidth / 0x10000;
                    UInt32 y = ((param1 >> 16) & 0x0000ffff) * m_SPA.ScreenHeight / 0x10000;

                    string logStr="TouchUp  ("+x.ToString()+","+y.ToString()+")";
                    this.Invoke(addList,SLLogType.SPATouchEvent,logStr);

                    // The button is drawn released before its action runs, since several actions
                    // swap the variant in its slot.
                    this.Invoke(addList,SLLogType.ButtonEvent,m_CurrentButton.ToString());
                    this.Invoke(drawBtn,m_CurrentButton, ButtonState.Released);
               
                    switch(m_CurrentButton)
                    {
                        case SLButtons.Close:
                        {
                            // Close tears the input state down in order: disable canvases, drop
                            // any alert, clear sentence, candidates and the active canvas, then
                            // clear SPAValid and ask the panel to return to its home menu.
                            this.Invoke(enblCanvas,false);
                            this.Invoke(clrOverlayMsg);
                            this.Invoke(clrSentence,-1);
                            this.Invoke(clrCand);
                            this.Invoke(clrCanvas,m_nActiveCanvas);
                            m_nActiveCanvas = -1;

                            SPAValid = false;
                            
                            string logStr2 = "ReturnHomeMenu() ";

                            if(m_SPA.ReturnHomeMenu())
                            {
                                logStr2+= "done.";
                                this.Invoke(addList,SLLogType.SPACall,logStr2);
                            }
                            else
                            {
                                logStr2+= "failed";
                                this.Invoke(addList,SLLogType.Error,logStr2);
                            }
                            break;
                        }
                        case SLButtons.Sentence0:
                        case SLButtons.Sentence1:
                        case SLButtons.Sentence2:
                        case SLButtons.Sentence3:
                        case SLButtons.Sentence4:
                        case SLButtons.Sentence5:
                        case SLButtons.Sentence6:
                        case SLButtons.Sentence7:
                        case SLButtons.Sentence8:
                        case SLButtons.Sentence9:
                        case SLButtons.Sentence10:
                        {
                            // Common preamble: a character in progress is committed with its top
                            // candidate, and ink that produced no candidate is only wiped, before
                            // the button's own action.
                            if(NumberOfCandidates > 0)
                            {
                                this.Invoke(fixRecog,0);
                                m_nActiveCanvas = -1;
                            }
                            else if(!m_bFirstStroke)
                            {
                                this.Invoke(clrCanvas,m_nActiveCanvas);
                                m_nActiveCanvas = -1;
                            }

                            // val is the cursor slot 0 to 10 from the tap zone; it is applied only
                            // if it does not pass the end of the text, e.g. with 3 characters a
                            // tap on zone 7 is ignored.
                            int val = (int)m_CurrentButton - (int)SLButtons.Sentence0;
                            if((val <= m_Sentence.Count) 
                                    && (val <= MaxLengthOfSentence))
                            {
                                this.Invoke(setCursorPos,val);
                            }
                            break;
                        }
                        case SLButtons.Candidate1:
                        case SLButtons.Candidate2:
                        case SLButtons.Candidate3:
                        case SLButtons.Candidate4:
                        case SLButtons.Candidate5:
                        {
                            // Zero-based candidate index; taps on empty candidate slots do
                            // nothing.
                            int val = (int)m_CurrentButton - (int)SLButtons.Candidate1;

                            if(val < NumberOfCandidates)
                            {
                                this.Invoke(fixRecog,val);
                            }
                            break;
                        }
                        case SLButtons.Enter:
                        case SLButtons.Paste:
                        {
                            // The hex handle typed in the debug window, if any, is parsed here;
                            // ToInt32Hex gives 0 (no handle) for a non-hex character.
                            int HandleTextForm = textHwnd.Text.Length>0
                                                ? ToInt32Hex(textHwnd.Text)
                                                : 0;

                            // Pending ink is committed first so it is part of what gets sent.
                            if(NumberOfCandidates > 0)
                            {
                                this.Invoke(fixRecog,0);
                                m_nActiveCanvas = -1;
                            }
                            else if(!m_bFirstStroke)
                            {
                                this.Invoke(clrCanvas,m_nActiveCanvas);
                                m_nActiveCanvas = -1;
                            }

                            // A nonzero handle typed in the debug box brings that window to the
                            // front before anything is sent.
                            if(HandleTextForm != 0)
                            {
                                // テキスト貼付対象ウィンドウのハンドルが入力されたら
                                // アクティベートを試みる

                                SetForegroundWindow(HandleTextForm);
                            }

                            // With an empty sentence the button acts as Enter and sends a single
                            // Enter key; otherwise it types the sentence. Either way the sentence
                            // is then cleared, which also puts the Enter image back.
                            if(m_Sentence.Count <= 0)
                            {
                                SendEnter();
                                logStr = "SendKey \"{ENTER}\"";
                            }
                            else
                            {
                                logStr = "SendInput \"" +SendSentence()+"\"";
                            }
                            this.Invoke(addList,SLLogType.Generic,logStr);

                            this.Invoke(clrSentence,-1);

                            break;
                        }
                        case SLButtons.Backspace:
                        {
                            // With no character in progress Backspace deletes the committed
                            // character before the cursor. With one in progress it cancels it: the
                            // cursor steps back over the open slot, ClearSentence at that position
                            // restores the shifted tail, and candidates, canvas and ink are
                            // dropped.
                            if(m_bFirstStroke)
                            {
                                if(CursorPosition > 0)
                                {
                                    this.Invoke(clrSentence,CursorPosition-1);
                                }
                            }
                            else
                            {
                                if(CursorPosition > 0 
                                        && CursorPosition <= MaxLengthOfSentence
                                        && NumberOfCandidates > 0)
                                {
                                    // The second Invoke reads CursorPosition after the first has
                                    // moved it, so ClearSentence gets the new position and takes
                                    // its restore branch.
                                    this.Invoke(setCursorPos,CursorPosition-1);
                                    this.Invoke(clrSentence,CursorPosition);
                                }
                                this.Invoke(clrCand);
                                this.Invoke(clrCanvas,m_nActiveCanvas);
                                m_InkPoints.Clear();
                                m_nActiveCanvas = -1;
                            }

                            break;
                        }
                        case SLButtons.Space:
                        {
                            if(NumberOfCandidates > 0)
                            {
                                this.Invoke(fixRecog,0);
                                m_nActiveCanvas = -1;
                            }
                            else if(!m_bFirstStroke)
                            {
                                this.Invoke(clrCanvas,m_nActiveCanvas);
                                m_nActiveCanvas = -1;
                            }

                            // A full sentence cannot take a space; the alert shows for two
                            // seconds.
                            if(m_Sentence.Count >= MaxLengthOfSentence)
                            {
                                this.Invoke(showOverlayMsg,MsgIdSentenceFull);
                                break;
                            }

                            // The first character of a sentence turns Enter into Paste.
                            if(m_Sentence.Count == 0)
                            {
                                m_Buttons[EnterPasteButtonIndex] = m_PasteButton;
                                this.Invoke(drawBtn,SLButtons.Paste,ButtonState.ForceDraw);
                            }

                            // A space goes the same way as a recognized character: open a slot at
                            // the cursor, fill candidate 0 with the string the recognizer gives
                            // for code point 0x3000, and commit it.
                            this.Invoke(insTextbox);

                            // 認識結果にスペースを追加する 

                            bool bGlobalFormFlag = m_Recognizer.HalfWidth;
                            // The recognizer's half-width setting goes in and the flag the
                            // translation returns is what the candidate keeps.
                            bool bComposite;

                            m_Candidates[0].ResultString = m_Recognizer.TranslateUnicode2String(0x3000u,
                                                                                                ref bGlobalFormFlag,
                                                                                                out bComposite);
                            m_Candidates[0].Composite    = bComposite;
                            m_Candidates[0].HalfWidth    = bGlobalFormFlag;
                            // Forcing the count to 1 lets FixRecognition accept candidate 0.
                            NumberOfCandidates = 1;
                            this.Invoke(fixRecog,0);
                            m_nActiveCanvas = -1;
                            break;
                        }
                        case SLButtons.SelectedJapanese:
                        case SLButtons.SelectedChinese:
                        case SLButtons.SelectedKorean:
                        {
                            if(NumberOfCandidates > 0)
                            {
                                this.Invoke(fixRecog,0);
                                m_nActiveCanvas = -1;
                            }
                            else if(!m_bFirstStroke)
                            {
                                this.Invoke(clrCanvas,m_nActiveCanvas);
                                m_nActiveCanvas = -1;
                            }

                            // The selected language button cycles Japanese, Chinese, Korean and
                            // back to Japanese, changing the recognizer language each time; the
                            // preamble above has already committed any pending character under the
                            // old language.
                            if(m_CurrentButton == SLButtons.SelectedJapanese)
                            {
                                m_Buttons[LanguageButtonIndex] = m_SelectedChineseButton;
                                m_Recognizer.Language = LocaleID.Chinese;
                            }
                            else if(m_CurrentButton == SLButtons.SelectedChinese)
                            {
                                m_Buttons[LanguageButtonIndex] = m_SelectedKoreanButton;
                                m_Recognizer.Language = LocaleID.Korean;
                            }
                            else
                            {
                                m_Buttons[LanguageButtonIndex] = m_SelectedJapaneseButton;
                                m_Recognizer.Language = LocaleID.Japanese;
                            }

                            // Redraws slot 9 with the variant just placed there.
                            this.Invoke(drawBtn,m_Buttons[LanguageButtonIndex].button,
                                                ButtonState.ForceDraw);
                            break;
                        }
                        case SLButtons.UnselectedJapanese:
                        case SLButtons.UnselectedChinese:
                        case SLButtons.UnselectedKorean:
                        {
                            // Tapping an unselected language button makes the language group the
                            // selected one with automatic character type.
                            this.Invoke(selBtnType,SLButtonTypes.Language);
                            m_Recognizer.CharType = SLRecognizer.CharTypes.Auto;

                            // If a character is in progress, the strokes still held by the
                            // recognizer are recognized again under the new setting and the
                            // candidates redrawn; NumberOfCandidates goes in as the array capacity
                            // and comes back as the count found.
                            if(!m_bFirstStroke)
                            {
                                // Saving the old count lets DrawCandidates see that the slot for
                                // this character is already open, so it does not open another.
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") "+ m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        case SLButtons.UnselectedAlphabet:
                        {
                            // Same as the language case, with the recognizer set to alphabet
                            // characters.
                            this.Invoke(selBtnType,SLButtonTypes.Alphabet);
                            m_Recognizer.CharType = SLRecognizer.CharTypes.Alphabet;
                            
                            if(!m_bFirstStroke)
                            {
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") "+ m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        case SLButtons.UnselectedNumeric:
                        {
                            // Same as the language case, with the recognizer set to numeric
                            // characters.
                            this.Invoke(selBtnType,SLButtonTypes.Numeric);
                            m_Recognizer.CharType = SLRecognizer.CharTypes.Numeric;
                           
                            if(!m_bFirstStroke)
                            {
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") "+ m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        case SLButtons.UnselectedSymbol:
                        {
                            // Same as the language case, with the recognizer set to symbol
                            // characters.
                            this.Invoke(selBtnType,SLButtonTypes.Symbol);
                            m_Recognizer.CharType = SLRecognizer.CharTypes.Symbol;
                           
                            if(!m_bFirstStroke)
                            {
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") "+ m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        case SLButtons.UnselectedHalfWidth:
                        {
                            // Half-width toggles on its own, apart from the mode groups: it flips
                            // the button variant and the recognizer flag, then re-recognizes a
                            // character in progress like the mode buttons.
                            m_Buttons[HalfWidthButtonIndex] = m_SelectedHalfWidthButton;
                            this.Invoke(drawBtn,m_Buttons[HalfWidthButtonIndex].button, ButtonState.ForceDraw);

                            m_Recognizer.HalfWidth = true;

                            if(!m_bFirstStroke)
                            {
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") " + m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        case SLButtons.SelectedHalfWidth:
                        {
                            // Turning half-width off mirrors the case above.
                            m_Buttons[HalfWidthButtonIndex] = m_UnselectedHalfWidthButton;
                            this.Invoke(drawBtn,m_Buttons[HalfWidthButtonIndex].button, ButtonState.ForceDraw);

                            m_Recognizer.HalfWidth = false;

                            if(!m_bFirstStroke)
                            {
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(m_Candidates,ref NumberOfCandidates, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);
                                }
                                for(int i=0;i<NumberOfCandidates;i++)
                                {
                                    logStr = "(" + i.ToString("d2") + ") "+ m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                            break;
                        }
                        default:
                            break;
                    }
                    // Each touch-up ends the gesture, so the next event starts from no button.
                    m_CurrentButton = SLButtons.None;
                    break;
                }
                case (UInt32)SLSPAWrapper.SPA_EVENT_TYPE.SETYPE_COMPONENT_EVENT:
                {
                    if(!SPAValid)
                    {
                        break;
                    }
                    string logStr;
                    // param0 carries the component id in its low half, mapped by the wrapper to a
                    // canvas index (the block below runs only for indexes of zero or more), and
                    // the inking event type in its high half.
                    int iComponent = m_SPA.GetComponentIndex(param0 & 0x0000ffff);
                    UInt32 eventType = (param0 >> 16) & 0x0000ffff;

                    // 対象キャンバスのビットマップに対して描く

                    if (iComponent >= 0)
                    {
                        // イベントタイプは以下の3種類のみ
                        // 1:ストローク開始
                        // 2:ストローク中
                        // 3:ストローク終了

                        if ((eventType >= SLSPAWrapper.INKING_STROKE_BEGIN) && (eventType <= SLSPAWrapper.INKING_STROKE_FINISH))
                        {
                            // m_nActiveCanvas is the canvas holding the current ink, or -1 when
                            // none does. The first stroke event on a different canvas finishes the
                            // old character, committing its top candidate or wiping ink that
                            // produced none, and makes the new canvas active.
                            if(iComponent != m_nActiveCanvas)
                            {
                                // 直前まで触っていたキャンバスを消去

                                if(NumberOfCandidates > 0)
                                {
                                    this.Invoke(fixRecog,0);
                                }
                                else if(!m_bFirstStroke)
                                {
                                    this.Invoke(clrCanvas,m_nActiveCanvas);
                                }
                                m_nActiveCanvas = iComponent;

                                // 文章が満杯の場合、キャンセルしてクリア

                                if(m_Sentence.Count >= MaxLengthOfSentence)
                                {
                                    // With the sentence already full the new ink is rejected: the
                                    // canvas is cleared, nothing becomes active and the alert is
                                    // shown; the break leaves the rest of this event unhandled.
                                    m_nActiveCanvas = -1;
                                    this.Invoke(clrCanvas,iComponent);
                                    this.Invoke(showOverlayMsg,MsgIdSentenceFull);

                                    break;
                                }
                            }

                            // キャンバス上のタッチ座標を求める

                            UInt32 x = ((UInt32)m_CanvasPosition[iComponent].Width * (param1 & 0x0000ffff)) / 0x10000;
                            // Canvas-relative coordinates from the same 16-bit fractions, for x
                            // and y alike: a raw value of 0x8000 on a 268-pixel canvas gives 134.
                            UInt32 y = ((UInt32)m_CanvasPosition[iComponent].Height * ((param1 >> 16) & 0x0000ffff)) / 0x10000;

                            // ストロークを記録、
                            // ストローク完了時に認識文字を調べて表示を変える

                            if(eventType == SLSPAWrapper.INKING_STROKE_BEGIN)
                            {
                                // Begin and move events each add a point; the finish event adds
                                // none of its own, and the stroke collected so far is mirrored on
                                // the debug canvas.
                                m_InkPoints.Add(new HWRPOINT((Int16)x,(Int16)y));
                                logStr="StrokeBegin ("+x.ToString()+","+y.ToString()+")";
                            }
                            else if(eventType == SLSPAWrapper.INKING_STROKE_MOVE)
                            {
                                m_InkPoints.Add(new HWRPOINT((Int16)x,(Int16)y));
                                logStr="StrokeMove  ("+x.ToString()+","+y.ToString()+")";
                            }
                            else
                            {
                                logStr="StrokeFinish("+x.ToString()+","+y.ToString()+")";
                                this.Invoke(drawLCanvas,m_InkPoints);
                            }
                            this.Invoke(addList,SLLogType.SPAComponentEvent,logStr);

                            if(eventType == SLSPAWrapper.INKING_STROKE_FINISH)
                            {
                                // On finish the stroke is handed to the recognizer and the point
                                // list emptied for the next stroke; recognition runs into a local
                                // array, so a failure leaves m_Candidates as it was.
                                m_Recognizer.AddStroke(m_InkPoints);
                                m_InkPoints.Clear();

                                RecogResult[] Candidates = new RecogResult[MaxNumberOfCandidates];
                                int NumberOfCandidates0 = MaxNumberOfCandidates;
                                Int16 ret;
                                Int16 ret2;
                                ret = m_Recognizer.HWR_sHWRecog(Candidates, ref NumberOfCandidates0, out ret2);
                                if(ret != (Int16)SLRecognizer.HWR_RET.HWR_SUCCESS || ret2 != (Int16)SLRecognizer.HWR_FUNC_RET.SUCCESS)
                                {
                                    logStr = "Recognition failed(" + ret2.ToString("x4") + ")";
                                    this.Invoke(addList,SLLogType.Error,logStr);

                                    // 入力中の文字を取り消す

                                    if(NumberOfCandidates > 0 && CursorPosition <= MaxLengthOfSentence)
                                    {
                                        this.Invoke(setCursorPos,CursorPosition-1);
                                        this.Invoke(clrSentence,CursorPosition);
                                    }
                                    this.Invoke(clrCand);
                                    this.Invoke(clrCanvas,m_nActiveCanvas);
                                    m_InkPoints.Clear();
                                    m_nActiveCanvas = -1;

                                    // エラーメッセージを表示して一定時間後にクリアする

                                    this.Invoke(showOverlayMsg,MsgIdRecognitionFailed);

                                    break;
                                }

                                // On success the new count and candidates replace the old ones;
                                // DrawCandidates then opens a slot in the sentence if no character
                                // was in progress and shows candidate 0 there in the unfixed
                                // style.
                                PrevNumberOfCandidates = NumberOfCandidates;
                                NumberOfCandidates = NumberOfCandidates0;   
                                for(int i=0; i<NumberOfCandidates; i++)
                                {
                                    m_Candidates[i] = Candidates[i];

                                    logStr = "(" + i.ToString("d2") + ") " + m_Candidates[i].ResultString;
                                    if(m_Candidates[i].Composite) logStr+= "ﾟ";
                                    this.Invoke(addList,SLLogType.RecogResult,logStr);
                                }

                                this.Invoke(drawCand);
                            }
                        }
                    }
                    break;
                }
                default:
                break;
            }
        }

        // カーソルXY座標から、タップされたコンポーネントを特定

        private SLButtons VerifyButton(UInt32 x, UInt32 y)
        {
            // Hit testing goes in a fixed order: sentence zones, the fourteen live buttons in slot
            // order, then the two canvases, else None. Zone 0 runs from x 53 to the right edge of
            // frame 0 (123); later zone i runs from just past the right edge of frame i-1 to that
            // of frame i, e.g. zone 1 is 124 to 185, all between y 34 and 90.
            if(x >= (UInt32)m_nSentenceOutFrameLeft && x <= m_SentenceFrame[0].Right &&
                y >= m_SentenceFrame[0].Top && y <= m_SentenceFrame[0].Bottom)
            {
                return SLButtons.Sentence0;
            }

            for(int i=1;i<MaxLengthOfSentence;i++)
            {
                if(x > m_SentenceFrame[i-1].Right && x <= m_SentenceFrame[i].Right &&
                    y >= m_SentenceFrame[i].Top && y <= m_SentenceFrame[i].Bottom)
                {
                    return SLButtons.Sentence0+i;
                }
            }

            // Zone 10 is the strip after the last frame, x 682 to 697.
            if(x > m_SentenceFrame[MaxLengthOfSentence-1].Right &&
                x <= m_nSentenceOutFrameRight &&
                y >= m_SentenceFrame[MaxLengthOfSentence-1].Top &&
                y <= m_SentenceFrame[MaxLengthOfSentence-1].Bottom)
            {
                return SLButtons.Sentence10;
            }

            for(int i=0;i<NumberOfButtons;i++)
            {
                // Edges are inclusive, so a point on the right or bottom edge still hits; the
                // first matching slot wins.
                if(x >= m_Buttons[i].position.Left && x <= m_Buttons[i].position.Right &&
                    y >= m_Buttons[i].position.Top && y <= m_Buttons[i].position.Bottom)
                {
                    return m_Buttons[i].button;
                }
            }

            // The canvas zones leave out their last two columns and rows: canvas 0 accepts x 156
            // to 422 and y 171 to 437.
            if(x >= m_CanvasPosition[0].Left && x <= m_CanvasPosition[0].Right-2 &&
                y >= m_CanvasPosition[0].Top && y <= m_CanvasPosition[0].Bottom-2)
            {
                return SLButtons.Canvas0;
            }

            if(x >= m_CanvasPosition[1].Left && x <= m_CanvasPosition[1].Right-2 &&
                y >= m_CanvasPosition[1].Top && y <= m_CanvasPosition[1].Bottom-2)
            {
                return SLButtons.Canvas1;
            }

            return SLButtons.None;
        }

        // SPAの初期描画

        private bool SetupSubPanel()
        {
            // 初めて表示するときは、この時点で初期化する

            if(!SetupAlreadyDone)
            {
                // First presentation only: set up the panel, upload the panel image into the base
                // layer, activate the layer and create the canvases. Any failure is logged and
                // returns false, and since SetupAlreadyDone stays false the next presentation
                // starts the whole sequence over.
                string logStr = "Setup() ";

                if(!m_SPA.Setup())
                {
                    logStr+= "failed.";
                    Log(SLLogType.Error,logStr);
                    return false;
                }
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
                if(!UploadImage(BaseLayer,SLChrPadImagePath))
                {
                    return false;
                }

                logStr = "ActivateLayer() ";

                if(!m_SPA.ActivateLayer())
                {
                    logStr+= "failed.";
                    Log(SLLogType.Error,logStr);
                    return false;
                }
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
                if(!CreateCanvas())
                {
                    return false;
                }
                SetupAlreadyDone = true;
            }

            // 2回目以降の呼び出しでも初期化を行う必要がある

            if(!SPAValid)
            {
                // Runs on every presentation while SPAValid is false, since the Close button
                // disables the canvases and both Close and a disconnect clear SPAValid.
                if(!EnableCanvas(true))
                {
                    return false;
                }
                if(!SetCursorPosition(0))
                {
                    return false;
                }
                SPAValid = true;
            }

            return true;
        }

        #endregion

        // SPA 用キャンバスの作成

        public bool CreateCanvas()
        {
            // Creates the two inking components in canvas order and addresses them by loop index
            // afterwards, placing each at its rectangle with a 3-pixel black stroke; the first
            // failure returns false.
            string logStr;

            // BaseLayer 上に認識文字のキャンバスをおく
            for(int i = 0; i < NumberOfCanvas; i++)
            {
                logStr = "CreateComponent(" + i.ToString() + ") ";

                if(!m_SPA.CreateComponent(SLSPAWrapper.COMPONENTTYPE_INKING))
                {
                    logStr+= "failed.";
                    Log(SLLogType.Error,logStr);
                    return false;
                }
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);

                if(!SetCanvasPos(i,m_CanvasPosition[i]))
                {
                    return false;
                }
                if(!SetCanvasAttr(i,"stroke","3"))
                {
                    return false;
                }
                if(!SetCanvasAttr(i,"color","#000000"))
                {
                    return false;
                }
            }

            return true;
        }

        #region ハンドルメソッド

        // キャンバスの有効／無効の切り替え

        private bool EnableCanvas(bool bEnable)
        {
            for(int i= 0; i< NumberOfCanvas; i++)
            {
                // Stops at the first canvas whose attribute cannot be set.
                if(!SetCanvasAttr(i,"Enabled",bEnable.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        // ストロークをローカルキャンバスに描画（デバッグ用）

        private void DrawLocalCanvas(List<HWRPOINT> points)
        {

            // Debug mirror only: with the box ticked, the stroke's points are drawn as a polyline
            // on the form's preview canvas; any drawing exception goes to the trace and is
            // otherwise ignored.
            if(!checkDrawLocalCanvas.Checked)
            {
                return;
            }

            PointF[] linePoints = new PointF[points.Count];

            for(int i=0; i<points.Count; i++)
            {
                linePoints[i].X = points[i].x;
                linePoints[i].Y = points[i].y;
            }

            try{
                using(Graphics g = SLCanvas.CreateGraphics())
                using(Pen pen = new Pen(Color.Black,3))
                {
                    g.DrawLines(pen, linePoints);
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        // キャンバスイメージの消去

        private bool ClearCanvas(int CanvasId)
        {
            // The recognizer's strokes are dropped for any id, including -1 for no active canvas;
            // only a valid id also wipes the debug canvas and the panel component. Out-of-range
            // ids return true.
            m_Recognizer.ClearStrokes();

            if(CanvasId >= 0 && CanvasId < NumberOfCanvas)
            {
                Graphics g;
                g = SLCanvas.CreateGraphics();
                g.FillRectangle(new SolidBrush(Color.White),0,0,SLCanvas.Width,SLCanvas.Height);
                g.Dispose();

                return ClearComponent(CanvasId);
            }

            return true;
        }

        // ボタンの種類（グループ）をセットする

        private bool SelectButtonType(SLButtonTypes type)
        {
            // 現在セットされている種類でボタン表示を変更

            switch(m_CurrentButtonClass)
            {
                case SLButtonTypes.Language:
                {
                    // First the group that was selected is redrawn unselected; the language group
                    // keeps the language it shows and only loses its selected look.
                    switch(m_Buttons[LanguageButtonIndex].button)
                    {
                        case SLButtons.SelectedJapanese:
                            m_Buttons[LanguageButtonIndex] = m_UnselectedJapaneseButton;
                            break;
                        case SLButtons.SelectedChinese:
                            m_Buttons[LanguageButtonIndex] = m_UnselectedChineseButton;
                            break;
                        case SLButtons.SelectedKorean:
                            m_Buttons[LanguageButtonIndex] = m_UnselectedKoreanButton;
                            break;
                        default:
                            break;
                    }

                    DrawButton(m_Buttons[LanguageButtonIndex].button, 
                                ButtonState.ForceDraw);

                    break;
                }
                case SLButtonTypes.Alphabet:
                {
                    m_Buttons[AlphabetButtonIndex] = m_UnselectedAlphabetButton;
                    DrawButton(m_Buttons[AlphabetButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                case SLButtonTypes.Numeric:
                {
                    m_Buttons[NumericButtonIndex] = m_UnselectedNumericButton;
                    DrawButton(m_Buttons[NumericButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                case SLButtonTypes.Symbol:
                {
                    m_Buttons[SymbolButtonIndex] = m_UnselectedSymbolButton;
                    DrawButton(m_Buttons[SymbolButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                default:
                    break;
            }

            // 新規の種類にしたがってボタン表示を変更

            switch(type)
            {
                // Then the requested group is marked selected and redrawn; choosing the group that
                // was already current ends with it selected again.
                case SLButtonTypes.Language:
                {
                    m_CurrentButtonClass = SLButtonTypes.Language;

                    if(m_Buttons[LanguageButtonIndex].button == SLButtons.UnselectedJapanese)
                    {
                        m_Buttons[LanguageButtonIndex] = m_SelectedJapaneseButton;
                    }
                    else if(m_Buttons[LanguageButtonIndex].button == SLButtons.UnselectedChinese)
                    {
                        m_Buttons[LanguageButtonIndex] = m_SelectedChineseButton;
                    }
                    else if(m_Buttons[LanguageButtonIndex].button == SLButtons.UnselectedKorean)
                    {
                        m_Buttons[LanguageButtonIndex] = m_SelectedKoreanButton;
                    }

                    DrawButton(m_Buttons[LanguageButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                case SLButtonTypes.Alphabet:
                {
                    m_CurrentButtonClass = SLButtonTypes.Alphabet;

                    m_Buttons[AlphabetButtonIndex] = m_SelectedAlphabetButton;
                    DrawButton(m_Buttons[AlphabetButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                case SLButtonTypes.Numeric:
                {
                    m_CurrentButtonClass = SLButtonTypes.Numeric;

                    m_Buttons[NumericButtonIndex] = m_SelectedNumericButton;
                    DrawButton(m_Buttons[NumericButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                case SLButtonTypes.Symbol:
                {
                    m_CurrentButtonClass = SLButtonTypes.Symbol;

                    m_Buttons[SymbolButtonIndex] = m_SelectedSymbolButton;
                    DrawButton(m_Buttons[SymbolButtonIndex].button, 
                                ButtonState.ForceDraw);
                    break;
                }
                default:
                    break;
            }

            return true;
        }

        // 状態にしたがってボタンを描画

        private bool DrawButton(SLButtons button, ButtonState state)
        {
            // 描画対象ボタンを探す

            int i;

            // Only buttons present in m_Buttons can be drawn; asking for a variant not in its
            // slot, such as Paste while Enter is there, returns false.
            for(i=0; i< NumberOfButtons; i++)
            {
                if(m_Buttons[i].button == button)
                {
                    break;
                }
            }
            if(i == NumberOfButtons)
            {
                return false;       // ボタン無し
            }

            // 候補文字ボタンで候補エリアが描かれていないときはスルー


            if(button >= SLButtons.Candidate1
                && button <= SLButtons.Candidate5
                && state != ButtonState.ForceDraw
                && (int)button - (int)SLButtons.Candidate1 >= NumberOfCandidates)
            {
                // Pressing or releasing an empty candidate slot leaves it blank; e.g. with 2
                // candidates, Candidate3 to Candidate5 are skipped unless ForceDraw.
                return true;
            }


            UInt32 srcLayer;
            UInt32 dstLayer;
            Rectangle rect;

            srcLayer = BaseLayer;
            dstLayer = BaseLayer;

            rect = m_Buttons[i].position;

            Point point;

            if(state == ButtonState.Pressed)
            {
                point = m_Buttons[i].image1;
            }
            else
            {
                point = m_Buttons[i].image0;
            }

            // The copy stays within the base layer, from the chosen image point into the button's
            // rectangle.
            return CopyImage(dstLayer,rect,srcLayer,point);

        }

        // 文字候補を描く

        private bool DrawCandidates()
        {
            // Renders all five candidate slots, filled or empty, into both bitmaps, uploads them
            // over each button's image areas on the base layer, then force-draws each button so
            // the panel shows the new normal image.
            bool ret = true;

            for(int i=0; i< MaxNumberOfCandidates; i++)
            {
                Brush[] brush = new Brush[2];
                brush[0] = m_brUnselectedCandidateBack;
                brush[1] = m_brSelectedCandidateBack;
                Graphics[] g = new Graphics[2];

                for(int j=0; j<NumberOfCanvas; j++)
                {
                    g[j] = Graphics.FromImage(m_bmCandidates[i,j]);
                    g[j].FillRectangle(brush[j],0,0,
                                        m_Buttons[TopCandidateButtonIndex+i].position.Width,
                                        m_Buttons[TopCandidateButtonIndex+i].position.Height);
                }

                // Slots beyond the count keep only their background.
                if(i < NumberOfCandidates)
                {
                    CreateCharImage(g[0],m_Candidates[i],CharMode.NormalCandidate,
                        new SizeF(m_bmCandidates[i,0].Width, m_bmCandidates[i,0].Height));

                    CreateCharImage(g[1],m_Candidates[i],CharMode.PressedCandidate,
                        new SizeF(m_bmCandidates[i,1].Width, m_bmCandidates[i,1].Height));
                }

                m_pbCandidates[i].Invalidate();
                g[0].Dispose();
                g[1].Dispose();

                if(!UploadImage(BaseLayer,m_bmCandidates[i,0],
                    m_Buttons[TopCandidateButtonIndex+i].image0.X,
                    m_Buttons[TopCandidateButtonIndex+i].image0.Y,
                    0,
                    0,
                    m_Buttons[TopCandidateButtonIndex+i].position.Width,
                    m_Buttons[TopCandidateButtonIndex+i].position.Height))
                {
                    ret = false;
                }
                if(!UploadImage(BaseLayer,m_bmCandidates[i,1],
                    m_Buttons[TopCandidateButtonIndex+i].image1.X,
                    m_Buttons[TopCandidateButtonIndex+i].image1.Y,
                    0,
                    0,
                    m_Buttons[TopCandidateButtonIndex+i].position.Width,
                    m_Buttons[TopCandidateButtonIndex+i].position.Height))
                {
                    ret = false;
                }
                DrawButton(m_Buttons[TopCandidateButtonIndex+i].button,ButtonState.ForceDraw);
            }
            
            // Then the sentence row: the first result for a character opens a slot at the cursor
            // (InsertToTextbox moves the cursor one right and shifts the tail), and candidate 0 is
            // drawn in the unfixed style into the slot just left of the cursor; a re-recognition
            // that already had candidates skips the opening.
            if(NumberOfCandidates > 0)
            {
                if(m_bFirstStroke || PrevNumberOfCandidates == 0)
                {
                    if(CursorPosition <= MaxLengthOfSentence)
                    {
                        InsertToTextbox();
                        m_bFirstStroke = false;
                    }
                }

                // Nothing is drawn when the sentence is already full; the component handler keeps
                // new ink off a full sentence.
                if(m_Sentence.Count < MaxLengthOfSentence)
                {
                    Graphics g = Graphics.FromImage(m_bmSentenceCharImage);
                    CreateCharImage(g,
                                m_Candidates[0],
                                CharMode.UnfixedSentence,
                                new SizeF(m_bmSentenceCharImage.Width, m_bmSentenceCharImage.Height));
                    g.Dispose();

                    if(!UploadImage(BaseLayer,m_bmSentenceCharImage,
                            m_SentenceFrame[CursorPosition-1].X,
                            m_SentenceFrame[CursorPosition-1].Y,
                            0,
                            0,
                            m_SentenceFrame[CursorPosition-1].Width,
                            m_SentenceFrame[CursorPosition-1].Height))
                    {
                        ret = false;
                    }

                    // 最初の文字なら Enter ボタンを貼り付けボタンに切り替える

                    if(m_Sentence.Count == 0)
                    {
                        // The first character of a sentence turns Enter into Paste.
                        m_Buttons[EnterPasteButtonIndex] = m_PasteButton;

                        if(!DrawButton(SLButtons.Paste,
                                        ButtonState.ForceDraw))
                        {
                            ret = false;
                        }
                    }
                }
            } 
            else if(PrevNumberOfCandidates > 0)
            {
                // A character that had candidates and now has none loses its slot: the cursor
                // steps back and the shifted tail is restored from the stash.
                SetCursorPosition(CursorPosition-1);
                ClearSentence(CursorPosition);
            }

            return ret;
        }

        // 候補表示エリアの消去

        private bool ClearCandidates()
        {
            // Wipes both bitmaps of each slot and its area on the panel, then resets the count to
            // zero and marks no character in progress.
            bool ret = true;

            for(int i=0; i< MaxNumberOfCandidates; i++)
            {
                for(int j=0; j<NumberOfCanvas; j++)
                {
                    Graphics g = Graphics.FromImage(m_bmCandidates[i,j]);

                    g.FillRectangle(m_brUnselectedCandidateBack,0,0,
                                        m_Buttons[TopCandidateButtonIndex+i].position.Width,
                                        m_Buttons[TopCandidateButtonIndex+i].position.Height);
                    g.Dispose();

                } 
                m_pbCandidates[i].Invalidate();

                if(!ClearImage(BaseLayer,UnselectedCandidateBack16,
                    m_Buttons[TopCandidateButtonIndex+i].position))
                {
                    ret = false;
                }
            }
            NumberOfCandidates = 0;
            m_bFirstStroke = true;
            
            return ret;
        }

        // 候補を確定する

        private bool FixRecognition(int CandId)
        {
            // Commits candidate CandId to the character in progress, whose slot is CursorPosition
            // - 1; an id not below the count changes nothing and returns true.
            bool ret = true;
        
            if(CandId < NumberOfCandidates)
            {
                // 文章のバッファに転送

                if(m_Sentence.Count < MaxLengthOfSentence)
                {
                    // The slot is redrawn in the committed style before the text list is updated.
                    Graphics g = Graphics.FromImage(m_bmSentenceCharImage);
                    CreateCharImage(g,
                                m_Candidates[CandId],
                                CharMode.FixedSentence,
                                new SizeF(m_bmSentenceCharImage.Width,
                                            m_bmSentenceCharImage.Height));
                    g.Dispose();

                    if(!UploadImage(BaseLayer,m_bmSentenceCharImage,
                            m_SentenceFrame[CursorPosition-1].X,
                            m_SentenceFrame[CursorPosition-1].Y,
                            0,
                            0,
                            m_SentenceFrame[CursorPosition-1].Width,
                            m_SentenceFrame[CursorPosition-1].Height))
                    {
                        ret = false;
                    }

                    // 挿入点以降の文章に対する処理
                    // 文章に挿入する

                    RecogResult insertResult = m_Candidates[CandId];
                    // The insertion index is the open slot, so m_Sentence keeps the order of the
                    // frames; the loop below then copies each visible frame from that slot on into
                    // its stash frame, restoring the rule that stash frame i mirrors
                    // m_Sentence[i].
                    m_Sentence.Insert(CursorPosition-1, insertResult);

                    // 退避していた後ろの文字を復元する

                    for(int i = CursorPosition-1; i< m_Sentence.Count; i++)
                    {
                        if(!CopyImage(BaseLayer,m_StoredSentenceFrame[i],
                                        BaseLayer,m_SentenceFrame[i].Location))
                        {
                            ret = false;
                        }
                    }

                    // Reaching ten characters disables both canvases; ClearSentence enables them
                    // again when a character goes away.
                    if(m_Sentence.Count >= MaxLengthOfSentence)
                    {
                        if(!SetCanvasAttr(0,"Enabled","false")
                            || !SetCanvasAttr(1,"Enabled","false"))
                        {
                            ret = false;
                        }
                    }
                }

                // With debug saving on, the chosen index and text are written through the
                // recognizer's debug output.
                if(checkRecogDebug.Checked)
                {
                    m_Recognizer.SaveDebugData(DebWriter,CandId,m_Candidates[CandId].ResultString);
                }

                // Clearing candidates and the active canvas ends the character in progress, even
                // when the sentence was full and nothing was inserted.
                if(!ClearCandidates())
                {
                    ret = false;
                }
                if(!ClearCanvas(m_nActiveCanvas))
                {
                    ret = false;
                }
                m_nActiveCanvas = -1;
            }

            return ret;
        }

        /// <summary>
        /// Rendering styles for CreateCharImage: two candidate looks and two sentence looks.
        /// </summary>
        enum CharMode
        {
            NormalCandidate,
            PressedCandidate,
            UnfixedSentence,
            FixedSentence
        };

        // ビットマップ作成

        private void CreateCharImage(Graphics g, RecogResult charCode, CharMode charMode, SizeF imSize)
        {
            
            // Draws one character centred in imSize on g. Sentence modes use the larger fonts on a
            // white background; candidate modes fill with the look's background colour.
            Font fnt;
            PointF drawPos;
            SizeF drawArea;
            Brush textBrush;

            // 文章行は、背景色と文字色をかえる
            if(charMode == CharMode.FixedSentence || charMode == CharMode.UnfixedSentence)
            {
                g.FillRectangle(m_brSentenceBack,0,0,
                                imSize.Width, imSize.Height);

                textBrush = (charMode == CharMode.FixedSentence)
                    ? m_brFixedSentenceFont
                    : m_brUnfixedSentenceFont;

                if(charCode.HalfWidth)
                {
                    fnt = m_SLFixedFontHW;
                }
                else if(charCode.Language == LocaleID.Chinese)
                {
                    fnt = m_SLFixedFontCh;
                }
                else if(charCode.Language == LocaleID.Korean)
                {
                    fnt = m_SLFixedFontKr;
                }
                else
                {
                    fnt = m_SLFixedFontJp;
                }

                String s = charCode.ResultString;
                // A composite result is drawn as its first character plus a small circle in the
                // top-right corner.
                if(charCode.Composite) s = s.Remove(1);

                // Spaces have no glyph to measure, so a fixed box size is used and only the box
                // behind the glyph is painted.
                if(charCode.ResultString == "\u3000")
                {
                    drawArea = m_szFullWidthSpace;
                }
                else if(charCode.ResultString == " ")
                {
                    drawArea = m_szHalfWidthSpace;
                }
                else
                {
                    drawArea = g.MeasureString(s, fnt);
                }

                // Centring with a 4-pixel downward nudge: a 50 by 60 glyph box in a 56 by 56 frame
                // is placed at (3, 2).
                drawPos = new PointF((imSize.Width - drawArea.Width) / 2, (imSize.Height - drawArea.Height) / 2 + 4);
                g.FillRectangle(m_brSentenceFontBack, drawPos.X, drawPos.Y,
                                        drawArea.Width, drawArea.Height);

                if(charCode.ResultString != "\u3000" && charCode.ResultString != " ")
                {
                    g.DrawString(s, fnt, textBrush, drawPos);

                    if(charCode.Composite == true)
                    {
                        g.DrawEllipse(new Pen(textBrush,2),imSize.Width - 12,1,9,9);
                    }
                }
            }
            else
            {
                // Candidate images: background and text brushes swap between the normal and
                // pressed looks.
                textBrush = (charMode == CharMode.NormalCandidate) 
                                        ? m_brUnselectedCandidateBack 
                                        : m_brSelectedCandidateBack;
                g.FillRectangle(textBrush,0,0, imSize.Width, imSize.Height);

                textBrush = (charMode == CharMode.NormalCandidate) 
                                        ? m_brUnselectedCandidateFont
                                        : m_brSelectedCandidateFont;

                if(charCode.HalfWidth)
                {
                    fnt = m_SLFontHW;
                }
                else if(charCode.Language == LocaleID.Chinese)
                {
                    fnt = m_SLFontCh;
                }
                else if(charCode.Language == LocaleID.Korean)
                {
                    fnt = m_SLFontKr;
                }
                else
                {
                    fnt = m_SLFontJp;
                }

                String s = charCode.ResultString;
                if(charCode.Composite == true)
                {
                    s = s.Remove(1);
                    g.DrawEllipse(new Pen(textBrush,2),imSize.Width - 9,1,7,7);
                }

                drawArea = g.MeasureString(s, fnt);
                drawPos = new PointF((imSize.Width - drawArea.Width) / 2, (imSize.Height - drawArea.Height) / 2 + 4);  
                g.DrawString(s, fnt, textBrush, drawPos);
            }
        }

        // Sentenceの表示文字を消去
        // Index が負なら全消去
        // Index がカーソル位置なら、退避していた後ろの文字を戻す
        // Index がカーソルより前なら、その文字を消して後ろを詰め、カーソルを－１する

        private bool ClearSentence(int Index)
        {
            // Index below zero clears everything: the visible row, 614 pixels wide from frame 0 to
            // the end of frame 9, and the stash row; it re-enables the canvases if the sentence
            // was full, then empties the list and moves the cursor to 0.
            bool ret = true;

            if(Index < 0)
            {
                Rectangle rectSent = 
                    new Rectangle(m_SentenceFrame[0].X, m_SentenceFrame[0].Y,
                             m_SentenceFrame[MaxLengthOfSentence-1].X - m_SentenceFrame[0].X + m_SentenceFrame[MaxLengthOfSentence-1].Width,
                             m_SentenceFrame[0].Height);

                if(!ClearImage(BaseLayer,FixedCandidateBack16,rectSent))
                {
                    ret = false;
                }

                rectSent = 
                    new Rectangle(m_StoredSentenceFrame[0].X, m_StoredSentenceFrame[0].Y,
                             m_StoredSentenceFrame[MaxLengthOfSentence-1].X - m_StoredSentenceFrame[0].X + m_StoredSentenceFrame[MaxLengthOfSentence-1].Width,
                             m_StoredSentenceFrame[0].Height);

                if(!ClearImage(BaseLayer,FixedCandidateBack16,rectSent))
                {
                    ret = false;
                }

                if(m_Sentence.Count > 0)
                {
                    if(m_Sentence.Count >= MaxLengthOfSentence)
                    {
                        if(!SetCanvasAttr(0,"Enabled","true")
                            || !SetCanvasAttr(1,"Enabled","true"))
                        {
                            ret = false;
                        }
                    }
                    m_Sentence.Clear();
                }

                SetCursorPosition(0);
            }
            else if(Index == CursorPosition)
            {
                // 未確定文字を消すときは、退避領域に送っておいた
                // カーソル以降の文章を、現在カーソル位置から戻す

                for(int i = Index; i <= m_Sentence.Count; i++)
                {
                    // Withdrawing the open slot: visible frames from Index through Count are
                    // copied back from the stash, pulling the tail one frame left over the slot;
                    // the list is unchanged because the character in progress was never inserted.
                    if(!CopyImage(BaseLayer,m_SentenceFrame[i],
                                    BaseLayer,m_StoredSentenceFrame[i].Location))
                    {
                        ret = false;
                    }
                }
            }
            else if(Index < CursorPosition)
            {
                // Deleting a committed character: frames after Index move one left, the last used
                // frame is cleared, and the stash is refreshed from the moved frames before the
                // entry is removed and the cursor steps back. E.g. with "ABC" and Index 1, C moves
                // into frame 1 and frame 2 is cleared.
                for(int i=Index; i<m_Sentence.Count-1; i++)
                {
                   if(!CopyImage(BaseLayer,m_SentenceFrame[i],
                                    BaseLayer,m_SentenceFrame[i+1].Location))
                    {
                        ret = false;
                    }
                }
                if(!ClearImage(BaseLayer,FixedCandidateBack16,
                                    m_SentenceFrame[m_Sentence.Count-1]))
                {
                    ret = false;
                }

                for(int i=Index ; i < m_Sentence.Count; i++)
               {
                   if(!CopyImage(BaseLayer,m_StoredSentenceFrame[i],
                                    BaseLayer,m_SentenceFrame[i].Location))
                    {
                        ret = false;
                    }
                }

                // The count is checked before RemoveAt, so a sentence that was full gets its
                // canvases back.
                if(m_Sentence.Count >= MaxLengthOfSentence)
                {
                    if(!SetCanvasAttr(0,"Enabled","true")
                        || !SetCanvasAttr(1,"Enabled","true"))
                    {
                        ret = false;
                    }
                }

                m_Sentence.RemoveAt(Index);

                SetCursorPosition(CursorPosition - 1);
            }

            // Whenever the sentence ends up empty the Enter variant goes back into slot 1.
            if(m_Sentence.Count == 0)
            {
                m_Buttons[EnterPasteButtonIndex] = m_EnterButton;

                if(!DrawButton(SLButtons.Enter,
                                ButtonState.ForceDraw))
                {
                    ret = false;
                }
            }

            return ret;
       }

        // 確定エンター

        private void SendEnter()
        {
            SendKeys.SendWait("{ENTER}");
        }

        // 確定文の送信

        private string SendSentence()
        {
            // Types the sentence into the window that has focus and returns the text sent, for the
            // log. Characters outside the basic plane and the three listed code points go through
            // SendKeys as whole strings; the rest are narrowed to half-width with the character's
            // locale when flagged, then posted one char at a time through InputEmu.
            string s;
            string whole = string.Empty;

            for(int i=0; i<m_Sentence.Count; i++)
            {
                s = m_Sentence[i].ResultString;

                // サロゲートペアになる文字と、
                // 一文字ずつの送信ができない文字は SendKeys で送る

                if(m_Sentence[i].Utf32 >= 0x10000 ||
                    m_Sentence[i].Utf32 == 0x3094 || m_Sentence[i].Utf32 == 0x3095 || m_Sentence[i].Utf32 == 0x3096)
                {
                    SendKeys.SendWait(s);
                    whole+= s;
                }
                else
                {
                    // 半角指定なら半角に変換

                    if(m_Sentence[i].HalfWidth)
                    {
                        s = Strings.StrConv(s,
                                            VbStrConv.Narrow, 
                                            (int)m_Sentence[i].Language);
                    }

                    for(int j=0; j<s.Length; j++)
                    {
                        // SendKeys.SendWait だと文字によって送信先の実装に依存して
                        // 変換がかかりうるので、一文字ずつポストする

                        InputEmu.PostChar(s[j]);
                    }
                    whole+= s;
                }
            }

            return whole;
        }

        // カーソル位置に挿入するために文字列をずらす
        // ストローク入力開始時に、カーソル以降の文字を退避領域に送る

        private bool InsertToTextbox()
        {
            // Opens a slot at the cursor for a new character: the cursor moves one right, and
            // stash frames from the old cursor on are copied into the next visible frame, shifting
            // the tail right on screen. E.g. with "AB" and the cursor at 1, B is copied from stash
            // frame 1 into frame 2, leaving frame 1 for the new character.
            bool ret = true;

            // 挿入位置以降の文字を退避領域にコピーしてから
            // m_Sentence 上に文字を重ねる

            SetCursorPosition(CursorPosition + 1);
            
            for(int i = CursorPosition-1; i<m_Sentence.Count; i++)
            {
                if(!CopyImage(BaseLayer,m_SentenceFrame[i+1],
                                BaseLayer,m_StoredSentenceFrame[i].Location))
                {
                    ret = false;
                }
            }

            return ret;
        }

        private bool RemoveFromTextbox()
        {
            return true;
        }

        private bool SetCursorPosition(int pos)
        {
            bool ret;

            // 元の場所のカーソルを消す

            if(m_nCursorPosition == MaxLengthOfSentence)
            {
                ret = DrawLine(BaseLayer,
                    (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].X
                        + m_SentenceFrame[MaxLengthOfSentence-1].Width),
                        (UInt32)m_SentenceFrame[MaxLengthOfSentence-1].Y,
                        (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].X
                        + m_SentenceFrame[MaxLengthOfSentence-1].Width ),
                        (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].Y
                        + m_SentenceFrame[MaxLengthOfSentence-1].Height - 1),
                        FixedCandidateBack16,CursorSize);
            }
            else
            {
                ret = DrawLine(BaseLayer,
                    (UInt32)(m_SentenceFrame[m_nCursorPosition].X - CursorSize - 1),
                    (UInt32)m_SentenceFrame[m_nCursorPosition].Y,
                    (UInt32)(m_SentenceFrame[m_nCursorPosition].X - CursorSize- 1),
                    (UInt32)(m_SentenceFrame[m_nCursorPosition].Y
                                + m_SentenceFrame[m_nCursorPosition].Height - 1),
                    FixedCandidateBack16,CursorSize);
            }

            // If the erase fails the position is left unchanged.
            if(!ret)
            {
                return false;
            }

            // 新規カーソル位置に表示

            if(pos >= 0 && pos <= MaxLengthOfSentence)
            {
                // A pos outside 0 to 10 skips this block, so the old line is erased and the old
                // position kept.
                m_nCursorPosition = pos;

                if(m_nCursorPosition == MaxLengthOfSentence)
                {
                    ret = DrawLine(BaseLayer,
                        (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].X
                            + m_SentenceFrame[MaxLengthOfSentence-1].Width),
                        (UInt32)m_SentenceFrame[MaxLengthOfSentence-1].Y,
                        (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].X
                            + m_SentenceFrame[MaxLengthOfSentence-1].Width ),
                        (UInt32)(m_SentenceFrame[MaxLengthOfSentence-1].Y
                            + m_SentenceFrame[MaxLengthOfSentence-1].Height - 1),
                        SelectedCandidateBack16,CursorSize);
                }
                else
                {
                    ret = DrawLine(BaseLayer,
                        (UInt32)(m_SentenceFrame[m_nCursorPosition].X - CursorSize- 1),
                        (UInt32)m_SentenceFrame[m_nCursorPosition].Y,
                        (UInt32)(m_SentenceFrame[m_nCursorPosition].X - CursorSize- 1),
                        (UInt32)(m_SentenceFrame[m_nCursorPosition].Y +
                            m_SentenceFrame[m_nCursorPosition].Height - 1),
                        SelectedCandidateBack16,CursorSize);
                }
                if(!ret)
                {
                    return false;
                }
            }
            return true;
        }

        private bool ShowOverlayMessage(int MsgId)
        {
            // 表示中のタイマーは止めて、改めて開始する
            
            m_tmrOverlayMsg.Stop();

            // Each alert restarts the two-second timer, so repeated alerts stay up two seconds
            // after the last one; the tick handler hides it. An unknown id shows nothing and
            // leaves the timer stopped.
            switch(MsgId)
            {
                case MsgIdSentenceFull:
                case MsgIdRecognitionFailed:
                {
                    bool ret = true;

                    if(MsgId == MsgIdSentenceFull)
                    {
                        ret = m_SPA.ShowAlert(Properties.Resources.ErrMsgSentenceFull);
                    }
                    else if(MsgId == MsgIdRecognitionFailed)
                    {
                        ret = m_SPA.ShowAlert(Properties.Resources.ErrMsgRecognitionFailed1 + "\r\n" + Properties.Resources.ErrMsgRecognitionFailed2);
                    }

                    m_tmrOverlayMsg.Interval = 2000;
                    m_tmrOverlayMsg.Start();

                    return ret;
                }
                default:
                {
                    return false;
                }
            }
        }

        private bool ClearOverlayMessage()
        {
            m_tmrOverlayMsg.Stop();
            // The timer would keep ticking until stopped, so it is stopped before the alert is
            // hidden.
            return m_SPA.HideAlert();
        }

        private void tmrOverlayMsg_Tick(Object sender, EventArgs e)
        {
            ClearOverlayMessage();
        }

        #endregion

        #region クラスメソッド

        public static int ToInt32Hex(string value)
        {
            int retval = 0;
            int length = value.Length;

            // Empty, longer than 8 hex digits or not hex returns 0, which callers treat as no handle.
            if(length > 8 || length == 0)
            {
                Trace.WriteLine("不正なパラメータ");
                return 0;
            }
            
            // Digits are read from the right with j as the place value: "1A" gives 10 * 1 + 1 * 16
            // = 26.
            for (int i = length - 1, j = 1; i >= 0; i--, j *= 16)
            {
                if (value[i] >= 'A' && value[i] <= 'F')
                {
                    retval += (value[i] - 'A' + 0x0A) * j;
                }
                else if (value[i] >= 'a' && value[i] <= 'f')
                {
                    retval += (value[i] - 'a' + 0x0A) * j;
                }
                else if (value[i] >= '0' && value[i] <= '9')
                {
                    retval += (value[i] - '0') * j;
                }
                else
                {
                    // Any non-hex character gives 0 as well.
                    Trace.WriteLine("不正なパラメータ");
                    return 0;
                }
            }

            return retval;
        }

        #endregion

        #region メソッド

        // ログ書き込み

        private void Log(SLLogType type, string row)
        {
            // Each kind is dropped unless its check box is ticked, while Error and Generic always
            // pass.
            String strType;
            if(type == SLLogType.SPATouchEvent)
            {
                if(!checkSPATouchEvent.Checked) return;
                strType = "SPATouch";
            }
            else if(type == SLLogType.SPAComponentEvent)
            {
                if(!checkSPAComponentEvent.Checked) return;
                strType =  "SPAComponent";
            }
            else if(type == SLLogType.SPAEvent)
            {
                if(!checkSPAEvent.Checked) return;
                strType =  "SPAEvent";
            }
            else if(type == SLLogType.SPACall)
            {
                if(!checkSPACall.Checked) return;
                strType =  "SPACall";
            }
            else if(type == SLLogType.ButtonEvent)
            {
                if(!checkButtonEvent.Checked) return;
                strType =  "Button";
            }
            else if(type == SLLogType.RecogResult)
            {
                if(!checkRecogResult.Checked) return;
                strType =  "RecogResult";
            }
            else if(type == SLLogType.Error)
            {
                strType =  "Error";
            }
            else
            {
                strType =  "Generic";
            }
            String strLog = "["+strType+"]"+row;
            SLLogList.Items.Add(strLog);
            if(SLLogList.Items.Count >= MaxNumberOfLogs)
            {
                SLLogList.Items.RemoveAt(0);
            }
            // Selecting the newest entry keeps the list scrolled to it.
            SLLogList.SelectedIndex = SLLogList.Items.Count - 1;

            // With saving on, each entry becomes a Record element flushed at once, so the file
            // holds every entry written so far.
            if(checkSaveLog.Checked && LogWriter != null)
            {
                LogWriter.WriteStartElement("Record");
                LogWriter.WriteAttributeString("Type",type.ToString());
                LogWriter.WriteString(row);
                LogWriter.WriteEndElement();
                LogWriter.Flush();
            }
        }

        private void buttonClear_Click(object sender, EventArgs args)
        {
            SLLogList.Items.Clear();
        }

        // ログファイルの開始／終了

        private void checkSaveLog_CheckedChanged(object sender, EventArgs args)
        {
            // Ticking opens a new timestamped XML file in a folder under the user's roaming
            // application data, leaving the root and Records elements open so Log can append;
            // unticking closes them through CloseLogFile. If the folder or file cannot be made,
            // the box stays ticked with LogWriter null and Log writes nothing.
            if(checkSaveLog.Checked)
            {
                string logDirPath;
                logDirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                logDirPath+= "\\ExampleVendor\\SLChrPad";

                if(!Directory.Exists(logDirPath))
                {
                    try{
                        Directory.CreateDirectory(logDirPath);
                    }
                    catch(Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        return;
                    }
                }

                string logFilePath;

                logFilePath=logDirPath+"\\SL"
                                +DateTime.Now.ToString("yyyyMMdd-HHmmss")+".xml";

                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                try{
                    LogWriter = XmlWriter.Create(logFilePath,writerSettings);
                }
                catch(Exception e)
                {
                    Trace.WriteLine(e.Message);
                    LogWriter = null;
                    return;
                }
                // The processing instruction names a stylesheet by relative path; the two elements
                // opened here stay open until CloseLogFile.
                LogWriter.WriteProcessingInstruction("xml-stylesheet","type=\"text/xsl\" href=\"SLChrPadLog.xslt\"");
                LogWriter.WriteStartElement("SLChrPadLog");

                LogWriter.WriteStartElement("Records");

                LogWriter.Flush();
            }
            else
            {
                CloseLogFile();
            }
        }

        /// <summary>
        /// Ends Records and then the root element before closing so the file is complete XML; it
        /// does nothing when no file is open.
        /// </summary>
        private void CloseLogFile()
        {
            if(LogWriter != null)
            {
                LogWriter.WriteEndElement();
                LogWriter.WriteEndElement();
                LogWriter.Flush();
                LogWriter.Close();
                LogWriter = null;
            }
        }

        /// <summary>
        /// Same folder and naming as the XML log, as a plain text file; DebWriter stays null if it
        /// cannot be opened, and FixRecognition writes to it while the box is ticked.
        /// </summary>
        private void checkRecogDebug_CheckedChanged(object sender, EventArgs args)
        {
            if(checkRecogDebug.Checked)
            {
                string logDirPath;
                logDirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                logDirPath+= "\\ExampleVendor\\SLChrPad";

                if(!Directory.Exists(logDirPath))
                {
                    try{
                        Directory.CreateDirectory(logDirPath);
                    }
                    catch(Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        return;
                    }
                }

                string logFilePath;

                logFilePath=logDirPath+"\\SL"
                                +DateTime.Now.ToString("yyyyMMdd-HHmmss")+".txt";
                try
                {
                    DebWriter = new StreamWriter(logFilePath);
                }
                catch(Exception e)
                {
                    Trace.WriteLine(e.Message);
                    DebWriter = null;
                }
            }
            else
            {
                if(DebWriter != null)
                {
                    DebWriter.Close();
                    DebWriter = null;
                }
            }
        }
        #endregion

        #region SPA呼び出しラッパー

        /// <summary>
        /// Each wrapper below builds a text form of the call, calls the panel wrapper, logs it as
        /// SPACall on success or Error on failure, and returns the result unchanged.
        /// </summary>
        private bool ClearImage(UInt32 layer, UInt16 color)
        {
            string logStr  = "ClearFrame(";
                    logStr+= layer.ToString() + ", ";
                    logStr+= color.ToString("X4") + ") ";
            bool bRes = m_SPA.ClearFrame(layer, color);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        private bool ClearImage(UInt32 layer, UInt16 color, Rectangle rect)
        {
            string logStr  = "ClearFrame(";
                    logStr+= layer.ToString() + ", ";
                    logStr+= color.ToString("X4") + ", ";
                    logStr+= rect.ToString() + ") ";
            bool bRes = m_SPA.ClearFrame(layer, color, rect);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Used once, during setup, to load the whole panel image into the base layer.
        /// </summary>
        private bool UploadImage(UInt32 layer, String path)
        {
            string logStr  = "UploadImage1(";
                    logStr+= layer.ToString() + ", ";
                    logStr+= "\""+path+"\") ";
            bool bRes = m_SPA.UploadImage(layer, path);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Callers here always pass a source of (0, 0) and the bitmap's full size, sending the
        /// whole bitmap to the destination point.
        /// </summary>
        private bool UploadImage(
            UInt32 layer, Bitmap bitmap,
            Int32 dstX, Int32 dstY,
            Int32 srcX, Int32 srcY,
            Int32 width, Int32 height)
        {
            string logStr  = "UploadImage(";
                    logStr+= layer.ToString() + ", ";
                    logStr+= bitmap.ToString() + ", ";
                    logStr+= dstX.ToString() + ", ";
                    logStr+= dstY.ToString() + ", ";
                    logStr+= srcX.ToString() + ", ";
                    logStr+= srcY.ToString() + ", ";
                    logStr+= width.ToString() + ", ";
                    logStr+= height.ToString() + ") ";
            bool bRes = m_SPA.UploadImage(layer, bitmap, dstX, dstY, srcX, srcY, width, height);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Callers here use it within the base layer for button images and for moving sentence
        /// frames to and from the stash.
        /// </summary>
        private bool CopyImage(UInt32 dstLayer, Rectangle dstRect,
                               UInt32 srcLayer, Point srcPoint)
        {
            string logStr  = "CopyImage(";
                    logStr+= dstLayer.ToString() + ", ";
                    logStr+= dstRect.ToString() + ", ";
                    logStr+= srcLayer.ToString() + ", ";
                    logStr+= srcPoint.ToString() + ") ";
            bool bRes = m_SPA.CopyImage(dstLayer, dstRect, srcLayer, srcPoint);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Callers here use it only for the cursor line, with CursorSize as the thickness.
        /// </summary>
        private bool DrawLine(UInt32 layer, UInt32 sx, UInt32 sy,
                              UInt32 ex, UInt32 ey, UInt16 color,
                              UInt32 thickness)
        {
            string logStr  = "DrawLine(";
                   logStr+= layer.ToString() + ", ";
                   logStr+= sx.ToString() + ", ";
                   logStr+= sy.ToString() + ", ";
                   logStr+= ex.ToString() + ", ";
                   logStr+= ey.ToString() + ", ";
                   logStr+= color.ToString("X4") + ", ";
                   logStr+= thickness.ToString() + ") ";
            bool bRes = m_SPA.DrawLine(layer, sx, sy, ex, ey, color, thickness);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        private bool SetCanvasPos(int CanvasId, Rectangle pos)
        {
            string logStr  = "SetComponentPosition(";
                   logStr+= CanvasId.ToString() + ", ";
                   logStr+= pos.ToString() + ") ";
            bool bRes = m_SPA.SetComponentPosition(CanvasId, pos);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        private bool SetCanvasAttr(int CanvasId, string propName, string propValue)
        {
            string logStr  = "SetComponentAttribute(";
                   logStr+= CanvasId.ToString() + ", ";
                   logStr+= "\"" + propName + "\", ";
                   logStr+= "\"" + propValue + "\") ";
            bool bRes = m_SPA.SetComponentAttribute(CanvasId, propName, propValue);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Wipes the ink shown on one inking component; called from ClearCanvas for a valid id.
        /// </summary>
        private bool ClearComponent(int CanvasId)
        {
            string logStr  = "ClearComponent(" + CanvasId.ToString() +") ";
            bool bRes = m_SPA.ClearComponent(CanvasId);
            if(bRes)
            {
                logStr+= "done.";
                Log(SLLogType.SPACall,logStr);
            }
            else
            {
                logStr+= "failed.";
                Log(SLLogType.Error,logStr);
            }

            return bRes;
        }

        /// <summary>
        /// Debug button: writes frame 0 of the panel to frame0.bmp in the same data folder,
        /// creating the folder first if needed.
        /// </summary>
        private void buttonSaveFrame0_Click(Object sender, EventArgs args)
        {
            string pathDir;
            pathDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            pathDir+= "\\ExampleVendor\\SLChrPad";

            if(!Directory.Exists(pathDir))
            {
                try{
                    Directory.CreateDirectory(pathDir);
                }
                catch(Exception e)
                {
                    Trace.WriteLine(e.Message);
                    return;
                }
            }

            string path;

            path=pathDir+"\\frame0.bmp";

            m_SPA.SaveFrame(0,path);
        }

        #endregion
    }
}
