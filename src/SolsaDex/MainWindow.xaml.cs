/*
 * Drives a WPF window that finds the game folder, fetches a tagged text page from a fixed server,
 * and installs, backs up or restores translated game files. MAIN runs on the UI thread: it loads
 * saved settings through props, resolves PATH_GAME from the settings, the registry or a folder
 * dialog, then starts GET_INFORMATION on a background thread. That thread parses the page through
 * a chain of UPDATETXT_* methods, each calling the next, and the chain ends in the version checks
 * and ITEM_FORM_ENABLED. An install is a second chain of freshly started threads: a download or a
 * picked local zip, then three backup stages, then UNZIP and CHECK_SHAREDASSETS_LEVEL; restore
 * chains the three RECOVERY_* stages. Worker code reaches controls only through
 * Dispatcher.BeginInvoke, state lives in public fields saved with props.WriteXml, and most
 * failures show Dialog_Error, clear the log, disable the controls and rerun MAIN.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Drawing;
using Microsoft.Win32;


namespace SolsaDex
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    /// 

    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Worker that downloads and parses the server page; MAIN assigns a new Thread to this
        /// field each time it reaches a usable game folder, so it only ever refers to the latest
        /// fetch.
        /// </summary>
        Thread get_information;
        /// <summary>
        /// Holds the thread that only starts the asynchronous archive download; the transfer keeps
        /// going after this thread's method returns and reports back through the WebClient events.
        /// </summary>
        Thread download_ruszip;

        /// <summary>
        /// Each backup stage, and UNZIP after them, runs on a new Thread created at the end of the
        /// previous stage, so these fields hold only the most recent thread of each stage. They are
        /// created without IsBackground, so they are foreground threads.
        /// </summary>
        Thread backup_sharedassets;
        Thread backup_level;
        Thread backup_other;
        Thread unzip;
        /// <summary>
        /// Restore stages are chained the same way: shared assets first, then level files, then
        /// files outside the data folder.
        /// </summary>
        Thread recovery_sharedassets;
        Thread recovery_level;
        Thread recovery_other;
        /// <summary>
        /// Background thread that starts the program download from BDownload_App_Click.
        /// </summary>
        Thread download_app;


        /// <summary>
        /// Settings store. MAIN loads it with ReadXml and copies its fields into the public fields
        /// below; most persistent changes to paths, statuses and versions are written back into
        /// props.Fields and followed by WriteXml.
        /// </summary>
        Props props = new Props();
        /// <summary>
        /// Started when a download begins and reset in the matching completion handler, so the
        /// speed shown is the average since the start of the current transfer; SW_EXE plays the
        /// same role for the program download.
        /// </summary>
        System.Diagnostics.Stopwatch SW_ZIP = new System.Diagnostics.Stopwatch();
        System.Diagnostics.Stopwatch SW_EXE = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Folder picker for GetPathGame, which replaces it with a new instance on every call
        /// before showing it.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog DialogPathGame_FBD = new System.Windows.Forms.FolderBrowserDialog();
        /// <summary>
        /// The dialog results below are stored in fields and compared right after their dialog
        /// returns; each is read only by the method that shows its dialog.
        /// </summary>
        System.Windows.Forms.DialogResult DialogInfoPath_Result;
        System.Windows.Forms.DialogResult GetPathGame_Result;

        /// <summary>
        /// Separate folder picker for changing the game folder from the menu; a valid pick there
        /// also resets install and backup state.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog DialogPathGameAgain_FBD = new System.Windows.Forms.FolderBrowserDialog();
        System.Windows.Forms.DialogResult GetPathGameAgain_Result;

        /// <summary>
        /// Answer to the overwrite question in MMain_Tools_Backup_Click.
        /// </summary>
        System.Windows.Forms.DialogResult Backup_Result;

        /// <summary>
        /// Archive picker for a manual install; GetPathZip sets its filter, title and
        /// RestoreDirectory before every ShowDialog.
        /// </summary>
        System.Windows.Forms.OpenFileDialog DialogPathZip_OFD = new System.Windows.Forms.OpenFileDialog();
        System.Windows.Forms.DialogResult GetPathZip_Result;

        /// <summary>
        /// Yes/No answer from OfflineChecking_Error.
        /// </summary>
        System.Windows.Forms.DialogResult OfflineChecking;

        /// <summary>
        /// Yes/No/Cancel answer from Dialog_Error, which decides between opening a page, closing
        /// the box and exiting.
        /// </summary>
        System.Windows.Forms.DialogResult  Error_Result;

        //===========================================================================

        //ПУТИ

        public string PATH_DOCUMENTS = "";
        /// <summary>
        /// Game root with no trailing separator; every other game path is built by appending a
        /// segment that starts with a backslash. It is saved only after the data folder and the
        /// executable are found under it, and it is emptied and saved empty when a saved value
        /// stops passing that check.
        /// </summary>
        public string PATH_GAME = "";
        /// <summary>
        /// First two characters of PATH_GAME, for example D:\Games\Root gives D:. It is stored and
        /// logged alongside the game path.
        /// </summary>
        public string PATH_DISK = "";
        /// <summary>
        /// Settings file path in the documents folder; besides the log line in MAIN, the clear-all
        /// handler uses it to delete the file.
        /// </summary>
        public string PATH_OPTIONS = "";
        /// <summary>
        /// Download target for the archive in the documents folder; it is deleted after a failed
        /// download and by the cleanup after an install.
        /// </summary>
        public string PATH_ZIP = "";
        /// <summary>
        /// Archive the user picked for a manual install; UNZIP and the cleanup read it instead of
        /// PATH_ZIP while STATUS_OFFLINE_INSTALL_ZIP is true.
        /// </summary>
        public string PATH_ZIP_MENU = "";
        /// <summary>
        /// Target of the program download, set in BDownload_App_Click to the current directory plus
        /// the product name with a _NEW.exe suffix.
        /// </summary>
        public string PATH_APP = "";

        //NAMES

        public string NAME_FILE_OPTIONS = "RBGD_Settings.xml";
        /// <summary>
        /// File name appended to the documents folder to form PATH_ZIP.
        /// </summary>
        public string NAME_FILE_ZIP = "SolsaDex.zip";
        public string NAME_FILE_APP = "";

        //ССЫЛКИ

        public string HTTP_LINK_INFO_REQUEST = "http://updates.example/index.html";
        /// <summary>
        /// Archive and program download links, filled from the LINK_ZIP and LINK_APP tags of the
        /// fetched page; until then they stay empty.
        /// </summary>
        public string HTTP_LINK_ZIP_REQUEST = string.Empty;
        public string HTTP_LINK_APP_REQUEST = string.Empty;
        /// <summary>
        /// Whole text of the fetched page; every UPDATETXT_* method pulls its own tag out of this
        /// one string with a regular expression.
        /// </summary>
        public string HTTP_LINK_INFO_RESPONSE = string.Empty;
        public string HTTP_LINK_ZIP_RESPONSE = string.Empty;
        public string HTTP_LINK_APP_RESPONSE = string.Empty;

        //СТРОКИ

        public string CHANGELOG_TEXT = string.Empty;
        public string TXT_TEXT_UPDATETEXT = string.Empty;
        public string TXT_TEXT_DONATEPEOPLE = string.Empty;
        /// <summary>
        /// Game date: taken from the changelog text in the game folder when that file exists,
        /// otherwise from the GAME_DATE tag of the page.
        /// </summary>
        public string TXT_TEXT_DATEGAME = string.Empty;
        public string TXT_TEXT_DATERUS = string.Empty;
        public string TXT_TEXT_VERSIONRUS = string.Empty;
        public string TXT_TEXT_VERSIONAPP = string.Empty;
        /// <summary>
        /// The list tags hold file names separated by @; each one is split into the matching *_Mass
        /// array below.
        /// </summary>
        public string TXT_TEXT_LIST_SHAREDASSETS = string.Empty;
        public string TXT_TEXT_LIST_SHAREDASSETS_BACKUP = string.Empty;
        public string TXT_TEXT_LIST_LEVEL = string.Empty;
        public string TXT_TEXT_LIST_LEVEL_BACKUP = string.Empty;
        public string TXT_TEXT_LIST_OTHER = string.Empty;
        public string TXT_TEXT_LIST_OTHER_BACKUP = string.Empty;

        //ДРУГОЕ

        public string[] SharedAssets_Mass;
        public string[] SharedAssets_MassBACKUP;
        public string[] Level_Mass;
        public string[] Level_MassBACKUP;
        public string[] Other_Mass;
        public string[] Other_MassBACKUP;

        //СТАТУСЫ
        //0 - ЧИСТО
        //1 - ЕСТЬ
        //2 - ПЕРЕБЭКАПИТЬ

        public int STATUS_RUN_APP = 0;
        /// <summary>
        /// Install mode chosen by the user. CHECK_SHAREDASSETS_LEVEL reads it: 1 copies level files
        /// and runs the import tool, 2 only runs the import tool, 3 only copies level files. 0
        /// means a backup without an install, which BACKUP_OTHER uses to stop before UNZIP.
        /// </summary>
        public int STATUS_INSTALL_RUS = 0;
        /// <summary>
        /// Becomes 1 when CHECK_SHAREDASSETS_LEVEL finishes. It goes back to 0 after a restore,
        /// after the reset menu actions, after a new game folder is picked, and in
        /// DETECTED_VERSION_RUS when the stored version is missing or older than the page's.
        /// </summary>
        public int STATUS_RUS = 0;
        /// <summary>
        /// Backup state per file group, following the codes noted above: 1 makes the backup stage
        /// skip that group, while 0 and 2 make it copy. The stage stores and saves 1 before
        /// copying, and only an IOException during the copy sets 0 again.
        /// </summary>
        public int STATUS_BACKUP_SA = 0;
        public int STATUS_BACKUP_LVL = 0;
        public int STATUS_BACKUP_OTHR = 0;
        /// <summary>
        /// Value of the SEINFO tag; any value other than 0 stops the parse chain and shows the
        /// server notice with its retry button.
        /// </summary>
        public int STATUS_ERROR_INFO = 0;
        /// <summary>
        /// True only while a manual install from a picked archive is running; DOWNLOAD_RUSZIP sets
        /// it false, and CHECK_SHAREDASSETS_LEVEL sets it false again after its cleanup.
        /// </summary>
        public Boolean STATUS_OFFLINE_INSTALL_ZIP = false;

        //ПРОЧЕ

        public double VERSION_RUS = 0;
        /// <summary>
        /// MAIN overwrites this from settings, so the initial value only stands until the first
        /// load; DETECTED_VERSION_APP treats 0 as no recorded version.
        /// </summary>
        public double VERSION_APP = 1.9;

        //DISPOSE

        public void Dispose()
        {
        }

        //==============================================================================================================================================================

        public MainWindow()
        {
            // Builds the controls declared in the XAML, which the methods below reach by their
            // names.
            InitializeComponent();
        }

        /// <summary>
        /// Runs the startup check once the window has loaded, on the UI thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
         
            MAIN();
        }

        /// <summary>
        /// Starting point of every check, called on load, from the refresh and reset handlers and
        /// from queued error handlers, so in those callers it runs on the UI thread. It re-reads
        /// settings every time, which replaces in-memory statuses and versions with the saved ones;
        /// a value set in memory without WriteXml is lost here.
        /// </summary>
        public void MAIN()
        {
            TBLog.AppendText(" > Читаем настройки");
            // Loads saved settings; the assignments below copy paths, statuses and versions out of
            // props.Fields.
            props.ReadXml();

            STATUS_RUN_APP = props.Fields.STATUSRUNAPP;
            STATUS_RUS = props.Fields.STATUSRUS;
            STATUS_BACKUP_SA = props.Fields.STATUSBACKUPSA;
            STATUS_BACKUP_LVL = props.Fields.STATUSBACKUPLVL;
            STATUS_BACKUP_OTHR = props.Fields.STATUSBACKUPOTHR;

            PATH_GAME = props.Fields.PATHGAME;
            PATH_DISK = props.Fields.PATHDISK;
            VERSION_RUS = props.Fields.VERSIONRUS;

            VERSION_APP = props.Fields.VERSIONAPP;

            TBLog.AppendText(Environment.NewLine + " > Получаем путь до \"Мои документы\"");
            // Personal is the user's documents folder; the trailing backslash lets the file names
            // be appended directly.
            PATH_DOCUMENTS = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
            Console.WriteLine("[Путь до *Мои документы*]: " + PATH_DOCUMENTS);

            TBLog.AppendText(Environment.NewLine + " > Получаем путь до \"Настройки программы\"");
            PATH_OPTIONS = PATH_DOCUMENTS + NAME_FILE_OPTIONS;
            Console.WriteLine("[Путь до *Настройки программы*]: " + PATH_OPTIONS);

            TBLog.AppendText(Environment.NewLine + " > Получаем путь до \"SolsaDex.zip\"");
            PATH_ZIP = PATH_DOCUMENTS + NAME_FILE_ZIP;
            Console.WriteLine("[Путь до *SolsaDex.zip*]: " + PATH_ZIP);

            TBLog.AppendText(Environment.NewLine + " > Получаем путь до \"MSC\"");

            // An empty path means nothing is saved or it was cleared earlier; a non-empty path is
            // checked again in the else branch rather than used as is.
            if (PATH_GAME.Equals(""))
            {
                TBLog.AppendText(" - [Не найдено]");
                Console.WriteLine("[Путь до игры]: Нету");

                TBLog.AppendText(Environment.NewLine + " > Наличие \"Steam'а\"");
                // Registry.GetValue returns the default "" when the value is missing and null when
                // the key is missing; Convert.ToString turns a null object into an empty string,
                // so the first comparison already covers both cases.
                if (Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Valve\Steam", "InstallPath", "")) == "" || Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Valve\Steam", "InstallPath", "")) == null)
                {
                    TBLog.AppendText(" - [Не найдено]");
                    Console.WriteLine("[Путь до игры | Steam (папка с игрой)]: Нету");

                    TBLog.AppendText(" > Диалог выбора пути...");
                    // Blocks on dialogs until a usable folder is chosen; Cancel exits the process,
                    // so the lines after this call only run with PATH_GAME set.
                    GetPathGame();

                    TBLog.AppendText(" - [Найдено]");
                    Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                    Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                    TBLog.AppendText(Environment.NewLine + " > Получаем данные с сайта...");

                    // Parsing runs off the UI thread; IsBackground lets the process end without
                    // waiting for a fetch still in progress.
                    get_information = new Thread(GET_INFORMATION) { IsBackground = true };
                    get_information.Start();
                }
                else
                {
                    TBLog.AppendText(" - [Найдено]");

                    TBLog.AppendText(Environment.NewLine + " > Наличие \"Steam-версии игры\"");
                    // The game counts as found only when both the fixed game folder under the
                    // registry install path and the executable inside it exist.
                    if (Directory.Exists(Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Valve\Steam", "InstallPath", ""))+@"\steamapps\common\My Summer Car")&&File.Exists(Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Valve\Steam", "InstallPath", ""))+@"\steamapps\common\My Summer Car\mysummercar.exe"))
                    {
                        TBLog.AppendText(" - [Найдено]");

                        PATH_GAME = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Valve\Steam", "InstallPath", "")) + @"\steamapps\common\My Summer Car";
                        PATH_DISK = PATH_GAME;
                        // Keeps only the drive, for example an install path on D: gives D:.
                        PATH_DISK = PATH_DISK.Substring(0, 2);

                        // Saving the detected folder makes the next start take the saved-path
                        // branch instead of reading the registry again.
                        props.Fields.PATHGAME = PATH_GAME;
                        props.Fields.PATHDISK = PATH_DISK;
                        props.WriteXml();

                        Console.WriteLine("[Путь до игры | Steam]: " + PATH_GAME);
                        Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                        TBLog.AppendText(" - [Найдено]");
                        Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                        Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                        TBLog.AppendText(Environment.NewLine + " > Получаем данные с сайта...");

                        // Same fetch start as in the other branches; all three successful outcomes
                        // of the path search end here.
                        get_information = new Thread(GET_INFORMATION) { IsBackground = true };
                        get_information.Start();
                    }
                    else
                    {
                        TBLog.AppendText(" - [Не найдено]");
                        Console.WriteLine("[Путь до игры | Steam (exe игры)]: Нету");

                        TBLog.AppendText(" > Диалог выбора пути...");
                        // Registry entry present but the game is not under it, so the user is
                        // asked for the folder instead.
                        GetPathGame();

                        TBLog.AppendText(" - [Найдено]");
                        Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                        Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                        TBLog.AppendText(Environment.NewLine + " > Получаем данные с сайта...");

                        get_information = new Thread(GET_INFORMATION) { IsBackground = true };
                        get_information.Start();
                    }
                }
            }
            else
            {
                // A saved path is used only while the data folder and the executable are still
                // present under it.
                if (Directory.Exists(PATH_GAME + @"\mysummercar_Data\") && File.Exists(PATH_GAME + @"//mysummercar.exe"))
                {
                    TBLog.AppendText(" - [Найдено]");
                    Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                    Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                    TBLog.AppendText(Environment.NewLine + " > Получаем данные с сайта...");

                    // Saved path still valid: go straight to the page fetch.
                    get_information = new Thread(GET_INFORMATION) { IsBackground = true };
                    get_information.Start();
                }
                else
                {
                    TBLog.AppendText(" - [Старый путь не валиден]");
                    Console.WriteLine("[Путь до игры | По сохранённому пути нету игры");

                    TBLog.AppendText(" > Диалог выбора пути...");

                    // Clears and saves the path, then reruns MAIN, which now takes the empty-path
                    // branch and searches the registry or asks the user.
                    PATH_GAME = "";
                    props.Fields.PATHGAME = PATH_GAME;
                    props.WriteXml();

                    MAIN();
                }
            }
        }

        /// <summary>
        /// Runs on the background thread. It downloads the page into HTTP_LINK_INFO_RESPONSE, then
        /// starts the whole parse chain from UPDATETXT_ERRORINFO inside this same try, so a bad
        /// number or date anywhere in the chain also lands in the general catch below.
        /// </summary>
        public void GET_INFORMATION()
        {
            try
            {
                // Fixed 1500 ms pause before every request, including each retry queued by the
                // error paths.
                Thread.Sleep(1500);
                WebRequest wrGETURL;
                wrGETURL = WebRequest.Create(HTTP_LINK_INFO_REQUEST);
                using WebResponse wrResponse = wrGETURL.GetResponse();

                Stream objStream;
                objStream = wrResponse.GetResponseStream();

                StreamReader objReader = new StreamReader(objStream);
                // Reads the whole page as one string; the tags are later matched with regular
                // expressions, not with an XML parser, so the page need not be well-formed XML.
                HTTP_LINK_INFO_RESPONSE = objReader.ReadToEnd();
                objReader.Close();
                objStream.Close();
                wrResponse.Close();

                // Controls belong to the UI thread, so log lines from here are queued with
                // BeginInvoke; they show up in queue order while this thread has already moved on.
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Удачно...");
                }));

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Сортируем полученные данные...");
                }));

                Console.WriteLine("[ДАННЫЕ - ТЕКСТ]: \n" + HTTP_LINK_INFO_RESPONSE);
                Console.WriteLine("//////////////////////////////////////////////////////");

                // Starts the synchronous parse chain; every step calls the next one at its end, so
                // all of it runs on this worker thread.
                UPDATETXT_ERRORINFO();
            }
            catch (WebException exc)
            {
                // Each case logs the name of its own status; a status without a case logs nothing
                // here but still reaches Dialog_Error below.
                switch (exc.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.CacheEntryNotFound);
                        }));
                        break;

                    case WebExceptionStatus.ConnectFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectFailure);
                        }));
                        break;

                    case WebExceptionStatus.ConnectionClosed:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectionClosed);
                        }));
                        break;

                    case WebExceptionStatus.KeepAliveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.KeepAliveFailure);
                        }));
                        break;

                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.MessageLengthLimitExceeded);
                        }));
                        break;

                    case WebExceptionStatus.NameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.NameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.Pending:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Pending);
                        }));
                        break;

                    case WebExceptionStatus.PipelineFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.PipelineFailure);
                        }));
                        break;

                    case WebExceptionStatus.ProtocolError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProtocolError);
                        }));
                        break;

                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProxyNameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.ReceiveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ReceiveFailure);
                        }));
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestCanceled);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByCachePolicy);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByProxy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByProxy);
                        }));
                        break;

                    case WebExceptionStatus.SecureChannelFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SecureChannelFailure);
                        }));
                        break;

                    case WebExceptionStatus.SendFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SendFailure);
                        }));
                        break;

                    case WebExceptionStatus.ServerProtocolViolation:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ServerProtocolViolation);
                        }));
                        break;

                    case WebExceptionStatus.Success:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Success);
                        }));
                            break;

                    case WebExceptionStatus.Timeout:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Timeout);
                        }));
                        break;

                    case WebExceptionStatus.TrustFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.TrustFailure);
                        }));
                        break;

                    case WebExceptionStatus.UnknownError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.UnknownError);
                        }));
                        break;
                }

                // Blocks this worker thread until the user answers; Cancel exits the process,
                // otherwise the retry below is queued.
                Dialog_Error(exc.Status.ToString());

                // Retry loop: on the UI thread the log is cleared, the controls disabled and MAIN
                // rerun, which fetches the page again after the pause.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
            catch (Exception exm)
            {
                // Any other exception, including format errors from Convert or DateTime.Parse in
                // the parse chain, takes the same error-and-retry path.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                }));

                Dialog_Error(exm.Message);

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
        }


        /// <summary>
        /// First step of the parse chain. The lazy (.*?) stops at the first closing tag and,
        /// without single-line mode, never crosses a line break; the loop keeps the last match, so
        /// with two SEINFO tags the second wins, and with none STATUS_ERROR_INFO keeps its previous
        /// value.
        /// </summary>
        public void UPDATETXT_ERRORINFO()
        {
            Regex regError = new Regex(@"<SEINFO>(.*?)</SEINFO>");
            for (Match matchError = regError.Match(HTTP_LINK_INFO_RESPONSE); matchError.Success; matchError = matchError.NextMatch())
            {
                // Convert.ToInt32 throws on text that is not an integer, which ends in
                // GET_INFORMATION's general catch and a retry.
                STATUS_ERROR_INFO = Convert.ToInt32(matchError.Groups[1].Value);
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [СТАТУС КАРАНТИНА] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СТАТУС КАРАНТИНА]: \n" + STATUS_ERROR_INFO);
            Console.WriteLine("//////////////////////////////////////////////////////");

            // Only 0 continues the chain; any other value ends it here, so ITEM_FORM_ENABLED is
            // never reached and only the notice and its retry button are shown.
            if (STATUS_ERROR_INFO == 0)
            {
                UPDATETXT_LINKAPP();
            }
            else
            {
                // The notice text and the retry button are shown through the dispatcher because
                // this method runs on the worker thread.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TError.AppendText("Внимание!" + Environment.NewLine + "Активирован режим карантина!" + Environment.NewLine + "В данный момент проводятся работы на стороне сервера." + Environment.NewLine + "От Вас требуется лишь терпение, если появились вопросы, пишите: community.example");
                    TError.Visibility = Visibility.Visible;
                    BChecking_Info_Error.Visibility = Visibility.Visible;
                }));
            }
        }

        /// <summary>
        /// Same tag pattern: the last LINK_APP match becomes the program download link; without a
        /// match the field keeps its earlier value.
        /// </summary>
        public void UPDATETXT_LINKAPP()
        {
            Regex regexLinkAPP = new Regex(@"<LINK_APP>(.*?)</LINK_APP>");

            for (Match matchUpdateText = regexLinkAPP.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                HTTP_LINK_APP_REQUEST = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ССЫЛКА НА ПРИЛОЖЕНИЕ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ССЫЛКА НА ПРИЛОЖЕНИЕ]: \n" + HTTP_LINK_APP_REQUEST);
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LINKZIP();
        }

        /// <summary>
        /// Stores the archive link, then chooses the source of the game date: the changelog in the
        /// game folder if it exists, the page otherwise. Both branches continue with
        /// UPDATETXT_DATERUS.
        /// </summary>
        public void UPDATETXT_LINKZIP()
        {
            Regex regexLinkZIP = new Regex(@"<LINK_ZIP>(.*?)</LINK_ZIP>");

            for (Match matchUpdateText = regexLinkZIP.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                HTTP_LINK_ZIP_REQUEST = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ССЫЛКА НА АРХИВ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ССЫЛКА НА РУСИФИКАТОР]: \n" + HTTP_LINK_ZIP_REQUEST);
            Console.WriteLine("//////////////////////////////////////////////////////");

            if (File.Exists(PATH_GAME + @"\" + "changelog.txt"))
            {
                // Read as UTF-8; CHANGELOGTXT_DATEGAME takes the first date-like string from it.
                CHANGELOG_TEXT = File.ReadAllText(PATH_GAME + @"\" + "changelog.txt", Encoding.UTF8);

                CHANGELOGTXT_DATEGAME();
            }
            else
            {
                UPDATETXT_DATEGAME();
            }

        }

        /// <summary>
        /// Match is called once, so only the first occurrence counts. The unescaped dots match any
        /// character, so the pattern takes two digits, any character, two digits, any character and
        /// four digits, in the form dd.mm.yyyy or with other separators. Without a match
        /// Groups[1].Value is empty, and DateTime.Parse in DETECTED_VERSION_RUS then throws into
        /// the general catch.
        /// </summary>
        public void CHANGELOGTXT_DATEGAME()
        {
            Regex regexDateGame = new Regex(@"(\d\d.\d\d.\d\d\d\d)");

            Match matchDateGame = regexDateGame.Match(CHANGELOG_TEXT);
            TXT_TEXT_DATEGAME = matchDateGame.Groups[1].Value;

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ДАТА ИГРЫ/CHANGELOGTXT] /");
            }));

            Console.WriteLine("[CHANGELOG.TXT - ДАТА ИГРЫ]: \n" + TXT_TEXT_DATEGAME);
            Console.WriteLine("//////////////////////////////////////////////////////");

            LVersionGame_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The game date label is set through its own dispatcher because this runs on the
                // worker thread.
                LVersionGame_Text.Content = TXT_TEXT_DATEGAME;
            }));

            UPDATETXT_DATERUS();
        }

        /// <summary>
        /// Game date from the GAME_DATE tag, used when no changelog exists in the game folder; the
        /// last match wins as in the other tag readers.
        /// </summary>
        public void UPDATETXT_DATEGAME()
        {
            Regex regexUpdateText = new Regex(@"<GAME_DATE>(.*?)</GAME_DATE>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_DATEGAME = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ДАТА ИГРЫ/САЙТ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ДАТА ИГРЫ]: \n" + TXT_TEXT_DATEGAME);
            Console.WriteLine("//////////////////////////////////////////////////////");

            LVersionGame_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                LVersionGame_Text.Content = TXT_TEXT_DATEGAME;
            }));

            UPDATETXT_DATERUS();
        }

        /// <summary>
        /// Translation date from the page; shown in its label and compared with the game date in
        /// DETECTED_VERSION_RUS.
        /// </summary>
        public void UPDATETXT_DATERUS()
        {
            Regex regexUpdateText = new Regex(@"<RUS_DATE>(.*?)</RUS_DATE>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_DATERUS = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ДАТА РУСИФИКАТОРА] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ДАТА РУСИФИКАТОРА]: \n" + TXT_TEXT_DATERUS);
            Console.WriteLine("//////////////////////////////////////////////////////");

            LVersionRus_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                LVersionRus_Text.Content = TXT_TEXT_DATERUS;
            }));

            UPDATETXT_VERSIONAPP();
        }


        public void UPDATETXT_VERSIONAPP()
        {
            Regex regexUpdateText = new Regex(@"<VAPP>(.*?)</VAPP>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_VERSIONAPP = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ВЕРСИЯ ПРОГРАММЫ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ВЕРСИЯ ПРОГРАММЫ]: \n" + TXT_TEXT_VERSIONAPP);
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_VERSIONRUS();
        }

        /// <summary>
        /// Translation version text; DETECTED_VERSION_RUS compares it with VERSION_RUS, and
        /// CHECK_SHAREDASSETS_LEVEL stores it as the installed version.
        /// </summary>
        public void UPDATETXT_VERSIONRUS()
        {
            Regex regexUpdateText = new Regex(@"<VRUS>(.*?)</VRUS>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_VERSIONRUS = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ВЕРСИЯ РУСИФИКАТОРА] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ВЕРСИЯ РУСИФИКАТОРА]: \n" + TXT_TEXT_VERSIONRUS);
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_SHAREDASSETS();
        }

        public void UPDATETXT_LIST_SHAREDASSETS()
        {
            Regex regexUpdateText = new Regex(@"<SHAREDLIST>(.*?)</SHAREDLIST>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_SHAREDASSETS = matchUpdateText.Groups[1].Value;
            }

            SharedAssets_Mass = TXT_TEXT_LIST_SHAREDASSETS.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [SHAREDASSETS] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК SHAREDASSETS]: ");
            // Console dump of the parsed names, one per line.
            for (int i = 0; i <= SharedAssets_Mass.Length - 1; i++)
            {
                Console.WriteLine(SharedAssets_Mass[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_SHAREDASSETS_BACKUP();
        }

        /// <summary>
        /// Parsed the same way from the SHAREDLIST_BACKUP tag.
        /// </summary>
        public void UPDATETXT_LIST_SHAREDASSETS_BACKUP()
        {
            Regex regexUpdateText = new Regex(@"<SHAREDLIST_BACKUP>(.*?)</SHAREDLIST_BACKUP>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_SHAREDASSETS_BACKUP = matchUpdateText.Groups[1].Value;
            }

            SharedAssets_MassBACKUP = TXT_TEXT_LIST_SHAREDASSETS_BACKUP.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [SHAREDASSETS_BACKUP] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК SHAREDASSETS_BACKUP]: ");
            for (int i = 0; i <= SharedAssets_MassBACKUP.Length - 1; i++)
            {
                Console.WriteLine(SharedAssets_MassBACKUP[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_LEVEL();
        }

        /// <summary>
        /// Level file names, used as plain file names inside the data folder by the backup, restore
        /// and level-copy steps.
        /// </summary>
        public void UPDATETXT_LIST_LEVEL()
        {
            Regex regexUpdateText = new Regex(@"<LEVEL>(.*?)</LEVEL>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_LEVEL = matchUpdateText.Groups[1].Value;
            }

            Level_Mass = TXT_TEXT_LIST_LEVEL.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [LEVEL] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК LEVEL]: ");
            for (int i = 0; i <= Level_Mass.Length - 1; i++)
            {
                Console.WriteLine(Level_Mass[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_LEVEL_BACKUP();
        }

        /// <summary>
        /// Parsed the same way from the LEVEL_BACKUP tag.
        /// </summary>
        public void UPDATETXT_LIST_LEVEL_BACKUP()
        {
            Regex regexUpdateText = new Regex(@"<LEVEL_BACKUP>(.*?)</LEVEL_BACKUP>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_LEVEL_BACKUP = matchUpdateText.Groups[1].Value;
            }

            Level_MassBACKUP = TXT_TEXT_LIST_LEVEL_BACKUP.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [LEVEL_BACKUP] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК LEVEL_BACKUP]: ");
            for (int i = 0; i <= Level_MassBACKUP.Length - 1; i++)
            {
                Console.WriteLine(Level_MassBACKUP[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_OTHER();

        }

        /// <summary>
        /// Entries are appended to PATH_GAME with no separator, so each has to start with its own
        /// backslash, and the backup naming in BACKUP_OTHER splits off the last four characters as
        /// the extension.
        /// </summary>
        public void UPDATETXT_LIST_OTHER()
        {
            Regex regexUpdateText = new Regex(@"<OTHER>(.*?)</OTHER>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_OTHER = matchUpdateText.Groups[1].Value;
            }

            Other_Mass = TXT_TEXT_LIST_OTHER.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [OTHER] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК OTHER]: ");
            for (int i = 0; i <= Other_Mass.Length - 1; i++)
            {
                Console.WriteLine(Other_Mass[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_LIST_OTHER_BACKUP();
        }

        /// <summary>
        /// Parsed the same way from the OTHER_BACKUP tag.
        /// </summary>
        public void UPDATETXT_LIST_OTHER_BACKUP()
        {
            Regex regexUpdateText = new Regex(@"<OTHER_BACKUP>(.*?)</OTHER_BACKUP>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_LIST_OTHER_BACKUP = matchUpdateText.Groups[1].Value;
            }

            Other_MassBACKUP = TXT_TEXT_LIST_OTHER_BACKUP.Split(new Char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [OTHER_BACKUP] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК OTHER_BACKUP]: ");
            for (int i = 0; i <= Other_MassBACKUP.Length - 1; i++)
            {
                Console.WriteLine(Other_MassBACKUP[i]);
            }
            Console.WriteLine("//////////////////////////////////////////////////////");

            UPDATETXT_UPDATETEXT();
        }

        /// <summary>
        /// (?s) lets the dot cross line breaks, so multi-line text is captured; the \s right after
        /// the opening tag consumes one whitespace character, such as the newline, so the text
        /// starts on the next line. Everything up to the first closing tag is shown in TBUpdate.
        /// </summary>
        public void UPDATETXT_UPDATETEXT()
        {
            Regex regexUpdateText = new Regex(@"(?s)<UPDATETEXT>\s(.*?)</UPDATETEXT>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_UPDATETEXT = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [ТЕКСТ ОБНОВЛЕНИЯ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - ТЕКСТ ОБНОВЛЕНИЯ]: \n" + TXT_TEXT_UPDATETEXT);
            Console.WriteLine("//////////////////////////////////////////////////////");

            TBUpdate.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBUpdate.Text = TXT_TEXT_UPDATETEXT;
            }));

            UPDATETXT_DONATEPEOPLE();
        }

        /// <summary>
        /// Same multi-line pattern; the captured text is kept for BDonations_Click.
        /// </summary>
        public void UPDATETXT_DONATEPEOPLE()
        {
            Regex regexUpdateText = new Regex(@"(?s)<DONATE_PEOPLE>\s(.*?)</DONATE_PEOPLE>");

            for (Match matchUpdateText = regexUpdateText.Match(HTTP_LINK_INFO_RESPONSE); matchUpdateText.Success; matchUpdateText = matchUpdateText.NextMatch())
            {
                TXT_TEXT_DONATEPEOPLE = matchUpdateText.Groups[1].Value;
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + "   / [СПИСОК МЕЦЕНАТОВ] /");
            }));

            Console.WriteLine("[ДАННЫЕ - СПИСОК ДОНАТЕРОВ]: \n" + TXT_TEXT_DONATEPEOPLE);
            Console.WriteLine("//////////////////////////////////////////////////////");
            
            // Parsing is done; the version checks that follow decide what the window offers.
            DETECTED_VERSION_RUS();
        }

        public void DETECTED_VERSION_RUS()
        {
            // Not installed: every sub-branch below shows and enables the three download buttons,
            // whatever the comparison finds.
            if (STATUS_RUS == 0)
            {
                if (VERSION_RUS == 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        LVersionRus_New.Visibility = Visibility.Visible;
                        LVersionRus_Good.Visibility = Visibility.Hidden;

                        TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                        TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Ни разу");
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: - Нету - Заполняем...");

                        BDownload_Rus_All.IsEnabled = true;
                        BDownload_Rus_Texture.IsEnabled = true;
                        BDownload_Rus_Text.IsEnabled = true;

                        BDownload_Rus_All.Visibility = Visibility.Visible;
                        BDownload_Rus_Texture.Visibility = Visibility.Visible;
                        BDownload_Rus_Text.Visibility = Visibility.Visible;
                    }));

                    // Runs on the worker thread right after the UI update is queued; the log line
                    // below reads VERSION_RUS only when its queued action runs.
                    VERSION_RUS = Convert.ToDouble(TXT_TEXT_VERSIONRUS);
                    props.Fields.VERSIONRUS = VERSION_RUS;
                    props.WriteXml();

                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: " + VERSION_RUS);
                    }));
                }
                else
                {
                    // Page version higher than the stored one, for example 1.3 against 1.2.
                    if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) > VERSION_RUS)
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LVersionRus_New.Visibility = Visibility.Visible;
                            LVersionRus_Good.Visibility = Visibility.Hidden;

                            TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                            TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Ни разу");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE < ONLINE");

                            BDownload_Rus_All.IsEnabled = true;
                            BDownload_Rus_Texture.IsEnabled = true;
                            BDownload_Rus_Text.IsEnabled = true;

                            BDownload_Rus_All.Visibility = Visibility.Visible;
                            BDownload_Rus_Texture.Visibility = Visibility.Visible;
                            BDownload_Rus_Text.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LVersionRus_New.Visibility = Visibility.Visible;
                            LVersionRus_Good.Visibility = Visibility.Hidden;

                            TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                            TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Ни разу");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");

                            // In this branch the page value is equal or lower; the two ifs only
                            // choose the log line.
                            if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) == VERSION_RUS)
                            {
                                TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE = ONLINE");
                            }
                            if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) < VERSION_RUS)
                            {
                                TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE > ONLINE");
                            }

                            BDownload_Rus_All.IsEnabled = true;
                            BDownload_Rus_Texture.IsEnabled = true;
                            BDownload_Rus_Text.IsEnabled = true;

                            BDownload_Rus_All.Visibility = Visibility.Visible;
                            BDownload_Rus_Texture.Visibility = Visibility.Visible;
                            BDownload_Rus_Text.Visibility = Visibility.Visible;
                        }));
                    }
                }
            }
            else
            {
                // Installed but no stored version: stores the page's version and marks the
                // translation as not installed, which brings the download buttons back.
                if (VERSION_RUS == 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        LVersionRus_New.Visibility = Visibility.Visible;
                        LVersionRus_Good.Visibility = Visibility.Hidden;

                        TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                        TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Было");
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: - Нету - Заполняем...");

                        BDownload_Rus_All.IsEnabled = true;
                        BDownload_Rus_Texture.IsEnabled = true;
                        BDownload_Rus_Text.IsEnabled = true;

                        BDownload_Rus_All.Visibility = Visibility.Visible;
                        BDownload_Rus_Texture.Visibility = Visibility.Visible;
                        BDownload_Rus_Text.Visibility = Visibility.Visible;

                    }));

                    VERSION_RUS = Convert.ToDouble(TXT_TEXT_VERSIONRUS);
                    STATUS_RUS = 0;
                    props.Fields.VERSIONRUS = VERSION_RUS;
                    props.Fields.STATUSRUS = STATUS_RUS;
                    props.WriteXml();

                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: " + VERSION_RUS);
                    }));
                }
                else
                {
                    // Page version newer than the installed one: the buttons are shown and the
                    // translation is marked not installed; the reset and its save run inside the
                    // queued UI action.
                    if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) > VERSION_RUS)
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LVersionRus_New.Visibility = Visibility.Visible;
                            LVersionRus_Good.Visibility = Visibility.Hidden;

                            BDownload_Rus_All.IsEnabled = true;
                            BDownload_Rus_Texture.IsEnabled = true;
                            BDownload_Rus_Text.IsEnabled = true;

                            BDownload_Rus_All.Visibility = Visibility.Visible;
                            BDownload_Rus_Texture.Visibility = Visibility.Visible;
                            BDownload_Rus_Text.Visibility = Visibility.Visible;

                            STATUS_RUS = 0;
                            props.Fields.STATUSRUS = STATUS_RUS;
                            props.WriteXml();

                            TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                            TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Было");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE < ONLINE");

                        }));
                    }
                    else
                    {
                        // Installed and not older than the page: the Good label is shown and the
                        // download buttons are left as they are.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            LVersionRus_Good.Visibility = Visibility.Visible;
                            LVersionRus_New.Visibility = Visibility.Hidden;

                            TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ РУСИФИКАТОРА <");
                            TBLog.AppendText(Environment.NewLine + " > [Метка скачивания]: - Было");
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");

                            if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) == VERSION_RUS)
                            {
                                TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE = ONLINE");
                            }
                            if (Convert.ToDouble(TXT_TEXT_VERSIONRUS) < VERSION_RUS)
                            {
                                TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE > ONLINE");
                            }
                        }));
                    }
                }
            }

            // Date warning applies only when not installed. DateTime.Parse reads both strings with
            // the current culture; an empty or unreadable string throws into GET_INFORMATION's
            // general catch.
            if (STATUS_RUS == 0)
            {
                DateTime datarusfile = DateTime.Parse(TXT_TEXT_DATERUS);
                DateTime datagamefile = DateTime.Parse(TXT_TEXT_DATEGAME);

                // DateTime.Compare is negative when the translation date is before the game date,
                // zero when they are equal and positive when it is after; the ifs below hide the
                // warning only when both dates are the same.
                int compareResult = DateTime.Compare(datarusfile, datagamefile);

                if (compareResult < 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        LVersionRus_Warning.Visibility = Visibility.Visible;
                    }));
                }

                if (compareResult == 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        LVersionRus_Warning.Visibility = Visibility.Hidden; // hide
                    }));
                }

                if (compareResult > 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        LVersionRus_Warning.Visibility = Visibility.Visible;
                    }));
                }
            }
            else
            {
                // Installed: the date warning is hidden regardless of the dates.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    LVersionRus_Warning.Visibility = Visibility.Hidden; // hide
                }));
            }

            // The program version check comes last and enables the controls.
            DETECTED_VERSION_APP();
        }

        /// <summary>
        /// Same comparison for the program. A stored 0 takes the page value as baseline and keeps
        /// the update button hidden; a higher page value shows BDownload_App; an equal or lower one
        /// hides it. It ends with ITEM_FORM_ENABLED, the last step of the parse chain.
        /// </summary>
        public void DETECTED_VERSION_APP()
        {
            if (VERSION_APP == 0)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ ПРИЛОЖЕНИЯ <");
                    TBLog.AppendText(Environment.NewLine + " > [Версия]: - Нету - Заполняем...");


                    BDownload_App.Visibility = Visibility.Hidden;
                }));

                // Baseline stored and saved, so the next start compares against it.
                VERSION_APP = Convert.ToDouble(TXT_TEXT_VERSIONAPP);
                props.Fields.VERSIONAPP = VERSION_APP;
                props.WriteXml();

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > [Версия]: " + VERSION_APP);
                }));
            }
            else
            {
                if (Convert.ToDouble(TXT_TEXT_VERSIONAPP) > VERSION_APP)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ ПРИЛОЖЕНИЯ <");
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE < ONLINE");

                        BDownload_App.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > ВЕРСИЯ ПРИЛОЖЕНИЯ <");
                        TBLog.AppendText(Environment.NewLine + " > [Версия]: - Есть - Проверяем...");

                        BDownload_App.Visibility = Visibility.Hidden;

                        if (Convert.ToDouble(TXT_TEXT_VERSIONAPP) == VERSION_APP)
                        {
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE = ONLINE");
                        }
                        if (Convert.ToDouble(TXT_TEXT_VERSIONAPP) < VERSION_APP)
                        {
                            TBLog.AppendText(Environment.NewLine + " > [Версия]: OFFLINE > ONLINE");
                        }
                    }));
                }
            }

            ITEM_FORM_ENABLED();
        }

        /// <summary>
        /// Queued through the dispatcher, so worker threads can call it. It enables the menu, the
        /// refresh button, the two support buttons and BDownload_App, but not the three translation
        /// download buttons, which DETECTED_VERSION_RUS handles.
        /// </summary>
        public void ITEM_FORM_ENABLED()
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                MMain_Tools.IsEnabled = true;
                BChecking_Info.IsEnabled = true;
                BDonations.IsEnabled = true;
                BQiwi.IsEnabled = true;
                BDownload_App.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Disables every action button, the translation downloads included; the error paths call
        /// it before rerunning MAIN so nothing can start during the new check.
        /// </summary>
        public void ITEM_FORM_DISABLED()
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                MMain_Tools.IsEnabled = false;
                BChecking_Info.IsEnabled = false;
                BDownload_App.IsEnabled = false;
                BDownload_Rus_All.IsEnabled = false;
                BDownload_Rus_Texture.IsEnabled = false;
                BDownload_Rus_Text.IsEnabled = false;
                BDonations.IsEnabled = false;
                BQiwi.IsEnabled = false;
            }));
        }

        /// <summary>
        /// Retry button of the server notice: resets labels, texts and log, hides the notice and
        /// reruns MAIN, which fetches the page again.
        /// </summary>
        private void BChecking_Info_Error_Click(object sender, RoutedEventArgs e)
        {
            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;
            LVersionRus_New.Visibility = Visibility.Hidden;
            LVersionRus_Good.Visibility = Visibility.Hidden;
            LVersionRus_Warning.Visibility = Visibility.Hidden;
            LVersionGame_Text.Content = "---";
            LVersionRus_Text.Content = "---";
            TBUpdate.Clear();
            LSpeed_Text.Content = "---";
            LSize_Text.Content = "---";

            TBLog.Clear();
            TError.Clear();
            TError.Visibility = Visibility.Hidden;
            BChecking_Info_Error.Visibility = Visibility.Hidden;

            MAIN();
        }

        /// <summary>
        /// Manual refresh: the same reset without the notice, then a new MAIN.
        /// </summary>
        private void BChecking_Info_Click(object sender, RoutedEventArgs e)
        {
            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;
            LVersionRus_New.Visibility = Visibility.Hidden;
            LVersionRus_Good.Visibility = Visibility.Hidden;
            LVersionRus_Warning.Visibility = Visibility.Hidden;
            LVersionGame_Text.Content = "---";
            LVersionRus_Text.Content = "---";
            TBUpdate.Clear();
            LSpeed_Text.Content = "---";
            LSize_Text.Content = "---";
            TBLog.Clear();
            MAIN();
        }

        /// <summary>
        /// Install of text and textures, mode 1. STATUS_INSTALL_RUS is set before the download
        /// because the chain reads it only at the end, in BACKUP_OTHER and
        /// CHECK_SHAREDASSETS_LEVEL.
        /// </summary>
        private void BDownload_Rus_All_Click(object sender, RoutedEventArgs e)
        {
            TBLog.AppendText(Environment.NewLine + " > Скачиваем SolsaDex.zip");
            STATUS_INSTALL_RUS = 1;

            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;

            LSize.Visibility = Visibility.Visible;
            LSpeed.Visibility = Visibility.Visible;
            LSize_Text.Visibility = Visibility.Visible;
            LSpeed_Text.Visibility = Visibility.Visible;
            PBDownload.Visibility = Visibility.Visible;

            // The download starts on a background thread; the labels and bar made visible above
            // are updated by ProgressChanged_RUSZIP.
            download_ruszip = new Thread(DOWNLOAD_RUSZIP) { IsBackground = true };
            download_ruszip.Start();
        }

        /// <summary>
        /// Textures only, mode 2: same steps, so the chain only runs the import tool.
        /// </summary>
        private void BDownload_Rus_Texture_Click(object sender, RoutedEventArgs e)
        {
            TBLog.AppendText(Environment.NewLine + " > Скачиваем SolsaDex.zip");
            STATUS_INSTALL_RUS = 2;

            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;

            LSize.Visibility = Visibility.Visible;
            LSpeed.Visibility = Visibility.Visible;
            LSize_Text.Visibility = Visibility.Visible;
            LSpeed_Text.Visibility = Visibility.Visible;
            PBDownload.Visibility = Visibility.Visible;

            download_ruszip = new Thread(DOWNLOAD_RUSZIP) { IsBackground = true };
            download_ruszip.Start();
        }

        /// <summary>
        /// Text only, mode 3: same steps, so the chain only copies the level files.
        /// </summary>
        private void BDownload_Rus_Text_Click(object sender, RoutedEventArgs e)
        {
            TBLog.AppendText(Environment.NewLine + " > Скачиваем SolsaDex.zip");
            STATUS_INSTALL_RUS = 3;

            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;

            LSize.Visibility = Visibility.Visible;
            LSpeed.Visibility = Visibility.Visible;
            LSize_Text.Visibility = Visibility.Visible;
            LSpeed_Text.Visibility = Visibility.Visible;
            PBDownload.Visibility = Visibility.Visible;

            download_ruszip = new Thread(DOWNLOAD_RUSZIP) { IsBackground = true };
            download_ruszip.Start();
        }

        /// <summary>
        /// Starts an asynchronous download to PATH_ZIP and returns at once. DownloadFileAsync does
        /// not block, so this try only sees errors raised while setting up, such as an invalid link
        /// rejected by the Uri constructor; failures during the transfer arrive in Completed_RUSZIP
        /// as e.Error.
        /// </summary>
        public void DOWNLOAD_RUSZIP()
        {
            try
            {
                // Marks the install as online so UNZIP and the cleanup use PATH_ZIP instead of a
                // picked archive.
                STATUS_OFFLINE_INSTALL_ZIP = false;
                WebClient wc = new WebClient();
                // Handlers are attached before the download starts, so no progress or completion
                // event can be missed.
                wc.DownloadFileCompleted += Completed_RUSZIP;
                wc.DownloadProgressChanged += ProgressChanged_RUSZIP;

                Uri uri = new Uri(HTTP_LINK_ZIP_REQUEST);

                // The stopwatch feeds the speed shown by ProgressChanged_RUSZIP and is reset in
                // Completed_RUSZIP.
                SW_ZIP.Start();
                wc.DownloadFileAsync(uri, PATH_ZIP);
            }
            catch (WebException exc)
            {
                switch (exc.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.CacheEntryNotFound);
                        }));
                        break;

                    case WebExceptionStatus.ConnectFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectFailure);
                        }));
                        break;

                    case WebExceptionStatus.ConnectionClosed:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectionClosed);
                        }));
                        break;

                    case WebExceptionStatus.KeepAliveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.KeepAliveFailure);
                        }));
                        break;

                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.MessageLengthLimitExceeded);
                        }));
                        break;

                    case WebExceptionStatus.NameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.NameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.Pending:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Pending);
                        }));
                        break;

                    case WebExceptionStatus.PipelineFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.PipelineFailure);
                        }));
                        break;

                    case WebExceptionStatus.ProtocolError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProtocolError);
                        }));
                        break;

                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProxyNameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.ReceiveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ReceiveFailure);
                        }));
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestCanceled);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByCachePolicy);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByProxy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByProxy);
                        }));
                        break;

                    case WebExceptionStatus.SecureChannelFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SecureChannelFailure);
                        }));
                        break;

                    case WebExceptionStatus.SendFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SendFailure);
                        }));
                        break;

                    case WebExceptionStatus.ServerProtocolViolation:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ServerProtocolViolation);
                        }));
                        break;

                    case WebExceptionStatus.Success:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Success);
                        }));
                        break;

                    case WebExceptionStatus.Timeout:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Timeout);
                        }));
                        break;

                    case WebExceptionStatus.TrustFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.TrustFailure);
                        }));
                        break;

                    case WebExceptionStatus.UnknownError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.UnknownError);
                        }));
                        break;
                }

                // Setup failures get the same dialog and retry as the page fetch.
                Dialog_Error(exc.Status.ToString());

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
            catch (Exception exm)
            { 

                // Non-web setup errors, including a malformed link, land here.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                }));

                Dialog_Error(exm.Message);

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
        }

        /// <summary>
        /// Because the download was started from a worker thread, these callbacks do not run on the
        /// UI thread, so every control update is queued.
        /// </summary>
        void ProgressChanged_RUSZIP(object sender, DownloadProgressChangedEventArgs e)
        {
            LSpeed_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Average speed: bytes so far divided by 1024 and by the seconds since the start,
                // for example 2,097,152 bytes after 4 seconds show 512.00.
                LSpeed_Text.Content = String.Format("{0} кб/с", (e.BytesReceived / 1024d / SW_ZIP.Elapsed.TotalSeconds).ToString("0.00"));
            }));

            PBDownload.Dispatcher.BeginInvoke((Action)(() =>
            {
                PBDownload.Value = e.ProgressPercentage;
                Console.WriteLine("СКАЧИВАНИЕ: " + e.ProgressPercentage);
            }));

            LSize_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Sizes in megabytes, for example 5,242,880 bytes show 5.00.
                LSize_Text.Content = String.Format("{0} МБ / {1} МБ",
                    (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
                    (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
            }));
        }

        /// <summary>
        /// Completion handler for the archive. On cancellation or error it deletes the partial
        /// file, reports the error and restarts the check; otherwise, when the file exists, it
        /// starts the backup chain. The progress widgets are reset in every outcome.
        /// </summary>
        void Completed_RUSZIP(object sender, AsyncCompletedEventArgs e)
        {
            // Resetting here means the next download measures its speed from zero; the client is
            // disposed before anything else runs.
            SW_ZIP.Reset();
            ((WebClient)sender).Dispose();

            if (e.Cancelled || e.Error != null)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Неудачно...");
                }));

                // File.Delete does not throw for a missing file, so this also works when nothing
                // was written.
                File.Delete(PATH_ZIP);

                // The null-conditional passes null when the transfer was cancelled without an
                // exception.
                Dialog_Error(e.Error?.Message);

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
            else
            {
                if (File.Exists(PATH_ZIP))
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Удачно...");
                    }));

                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Запускаю процесс бекапа");
                    }));

                    // The backup chain begins; from here each stage starts the next one itself.
                    backup_sharedassets = new Thread(BACKUP_SHAREDASSETS);
                    backup_sharedassets.Start();

                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Неудачно...");
                    }));

                }
            }

            // Runs in every outcome, so the labels and the bar go back to their empty state.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                LSpeed_Text.Content = "---";
                LSize_Text.Content = "---";
                PBDownload.Value = 0;
            }));
        }

        /// <summary>
        /// First backup stage. Each listed name found in the data folder is copied to the name with
        /// .assets replaced by _BACKUP.assets, for example sharedassets3.assets becomes
        /// sharedassets3_BACKUP.assets; Replace changes every occurrence in the name. An existing
        /// backup is deleted first because File.Copy without overwrite throws on an existing
        /// target.
        /// </summary>
        private void BACKUP_SHAREDASSETS()
        {
            // Status 1 skips the copies, which leaves the backups from an earlier run as they are.
            if (STATUS_BACKUP_SA == 1)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > sharedassets*.assets не нуждается");
                }));
            }

            // 0, nothing backed up yet, and 2, forced by the menu backup, both copy.
            if (STATUS_BACKUP_SA == 0 || STATUS_BACKUP_SA == 2)
            {

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекаплю sharedassets*.assets");
                }));

                foreach (string backupsharedassets in SharedAssets_Mass)
                {

                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backupsharedassets))
                    {
                        String Source = PATH_GAME + @"\mysummercar_Data\" + backupsharedassets;
                        String Destination = PATH_GAME + @"\mysummercar_Data\" + backupsharedassets.Replace(".assets", "_BACKUP.assets");

                        // An older backup exists, so it is replaced with a copy of the current
                        // file.
                        if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backupsharedassets.Replace(".assets", "_BACKUP.assets")))
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - " + backupsharedassets);
                                    TBLog.AppendText(Environment.NewLine + " - [Удаляю старую версию]");
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю новую версию]");
                                }));

                                // Status is set and saved before the copy; an IOException below
                                // sets it back to 0, while other exceptions leave the 1 in place.
                                STATUS_BACKUP_SA = 1;
                                props.Fields.STATUSBACKUPSA = 1;
                                props.WriteXml();

                                File.Delete(Destination);
                                File.Copy(Source, Destination);
                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_SA = 0;
                                props.Fields.STATUSBACKUPSA = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                // Returning stops the chain: the level and other stages, and the
                                // install after them, never start.
                                return;
                            }
                            catch (Exception exk)
                            {
                                // Any other exception also stops the chain after the dialog,
                                // without touching the status.
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + backupsharedassets);
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю]");
                                }));

                                STATUS_BACKUP_SA = 1;
                                props.Fields.STATUSBACKUPSA = 1;
                                props.WriteXml();

                                // First backup of this file; the target does not exist yet, so a
                                // plain copy is enough.
                                File.Copy(Source, Destination);
                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_SA = 0;
                                props.Fields.STATUSBACKUPSA = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                            catch (Exception exk)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A missing game file is only logged, and the loop goes on with the next
                        // name.
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }

                }

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекап окончен");
                }));

            }

            // Reached when no copy failed, including the skipped case; the level stage starts on a
            // new thread.
            backup_level = new Thread(BACKUP_LEVEL);
            backup_level.Start();

        }

        /// <summary>
        /// Second backup stage, built the same way as the first, but the backup name appends
        /// _BACKUP to the whole file name, for example level2 becomes level2_BACKUP.
        /// </summary>
        private void BACKUP_LEVEL()
        {
            if (STATUS_BACKUP_LVL == 1)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > level* не нуждается");
                }));
            }

            if (STATUS_BACKUP_LVL == 0 || STATUS_BACKUP_LVL == 2)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекаплю level*");
                }));

                foreach (string backuplevel in Level_Mass)
                {

                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backuplevel))
                    {
                        String Source = PATH_GAME + @"\mysummercar_Data\" + backuplevel;
                        String Destination = PATH_GAME + @"\mysummercar_Data\" + backuplevel + "_BACKUP";

                        if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backuplevel + "_BACKUP"))
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - " + backuplevel);
                                    TBLog.AppendText(Environment.NewLine + " - [Удаляю старую версию]");
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю новую версию]");
                                }));

                                // Status set and saved before the copy; only an IOException sets
                                // it back to 0.
                                STATUS_BACKUP_LVL = 1;
                                props.Fields.STATUSBACKUPLVL = 1;
                                props.WriteXml();

                                File.Delete(Destination);
                                File.Copy(Source, Destination);

                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_LVL = 0;
                                props.Fields.STATUSBACKUPLVL = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                // Returning here stops the chain before the third stage and the
                                // install.
                                return;
                            }
                            catch (Exception exk)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - " + backuplevel);
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю]");
                                }));

                                STATUS_BACKUP_LVL = 1;
                                props.Fields.STATUSBACKUPLVL = 1;
                                props.WriteXml();

                                File.Copy(Source, Destination);
                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_LVL = 0;
                                props.Fields.STATUSBACKUPLVL = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                            catch (Exception exk)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Missing level files are only logged.
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекап окончен");
                }));

            }

            // The third stage starts once this one finished without a failed copy.
            backup_other = new Thread(BACKUP_OTHER);
            backup_other.Start();

        }

        /// <summary>
        /// Third backup stage, for files addressed from the game root. The path is PATH_GAME plus
        /// the entry, and the backup name puts _BACKUP before the last four characters.
        /// </summary>
        private void BACKUP_OTHER()
        {
            if (STATUS_BACKUP_OTHR == 1)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > other.* не нуждается");
                }));

            }

            if (STATUS_BACKUP_OTHR == 0 || STATUS_BACKUP_OTHR == 2)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекаплю other.*");
                }));

                foreach (string backupother in Other_Mass)
                {
                    if (File.Exists(PATH_GAME + backupother))
                    {
                        String Source = PATH_GAME + backupother;
                        // For example \bin\x.dll becomes \bin\x_BACKUP.dll: the part without the
                        // last four characters, then _BACKUP, then those four characters.
                        String Destination = PATH_GAME + backupother.Substring(0, backupother.Length - 4) + "_BACKUP" + backupother.Substring(backupother.Length - 4, 4);

                        if (File.Exists(PATH_GAME + backupother.Substring(0, backupother.Length - 4) + "_BACKUP" + backupother.Substring(backupother.Length - 4, 4)))
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - " + backupother);
                                    TBLog.AppendText(Environment.NewLine + " - [Удаляю старую версию]");
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю новую версию]");
                                }));

                                // Status saved before the copy, as in the other stages.
                                STATUS_BACKUP_OTHR = 1;
                                props.Fields.STATUSBACKUPOTHR = 1;
                                props.WriteXml();

                                File.Delete(Destination);
                                File.Copy(Source, Destination);

                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_OTHR = 0;
                                props.Fields.STATUSBACKUPOTHR = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                // Returning stops the chain, so UNZIP never runs.
                                return;
                            }
                            catch (Exception exk)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + backupother);
                                    TBLog.AppendText(Environment.NewLine + " - [Бекаплю]");
                                }));

                                STATUS_BACKUP_OTHR = 1;
                                props.Fields.STATUSBACKUPOTHR = 1;
                                props.WriteXml();

                                File.Copy(Source, Destination);
                            }
                            catch (IOException copyError)
                            {
                                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                                    TBLog.AppendText(Environment.NewLine + copyError);
                                }));

                                STATUS_BACKUP_OTHR = 0;
                                props.Fields.STATUSBACKUPOTHR = 0;
                                props.WriteXml();

                                Dialog_Error(copyError.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                            catch (Exception exk)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                                }));

                                Dialog_Error(exk.Message);

                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    TBLog.Clear();
                                    ITEM_FORM_DISABLED();
                                    MAIN();
                                }));
                                return;
                            }
                        }
                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Бекап окончен");
                }));   
            }

            // Continues to UNZIP only for an install, a mode other than 0, and only while at least
            // one group's status is 0 or 1. The menu backup sets the mode to 0, so a plain backup
            // stops here.
            if (STATUS_INSTALL_RUS != 0 && (STATUS_BACKUP_SA == 0 || STATUS_BACKUP_LVL == 0 || STATUS_BACKUP_OTHR == 0 || STATUS_BACKUP_SA == 1 || STATUS_BACKUP_LVL == 1 || STATUS_BACKUP_OTHR == 1))
            {
                unzip = new Thread(UNZIP);
                unzip.Start();
            }

        }

        /// <summary>
        /// Runs after the backups. It empties or creates the RBGD folder under the game root,
        /// extracts the chosen archive into it, empties the assets folder in the data folder when
        /// present, copies the extracted tree over the game root with COPYDIR, then runs
        /// CHECK_SHAREDASSETS_LEVEL on this same thread. Any exception ends in the dialog and retry
        /// below.
        /// </summary>
        private void UNZIP()
        {
            try
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Распаковка ZIP-архива...");
                }));

                // Existing extraction folder from an earlier run: it is emptied instead of
                // created.
                if (Directory.Exists(PATH_GAME + @"\RBGD"))
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Папка TALRIVEX");
                        TBLog.AppendText(Environment.NewLine + " - [Существует]");
                    }));

                    DirectoryInfo di = new DirectoryInfo(PATH_GAME + @"\RBGD");

                    // The two-argument ExtractToDirectory throws IOException if a file to extract
                    // already exists, so the folder is emptied first.
                    foreach (FileInfo file in di.GetFiles())
                        file.Delete();
                    foreach (DirectoryInfo subDirectory in di.GetDirectories())
                        subDirectory.Delete(true);

                    // A manual install extracts the picked archive; a download extracts PATH_ZIP.
                    if (STATUS_OFFLINE_INSTALL_ZIP)
                    {
                        ZipFile.ExtractToDirectory(PATH_ZIP_MENU, PATH_GAME + @"\RBGD");
                    }
                    else
                    {
                        ZipFile.ExtractToDirectory(PATH_ZIP, PATH_GAME + @"\RBGD");
                    }

                    // Emptying the assets folder before the copy means that whatever
                    // CHECK_SHAREDASSETS_LEVEL later reads from it comes from this archive.
                    if (Directory.Exists(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files"))
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Папка Unity_Assets_Files");
                            TBLog.AppendText(Environment.NewLine + " - [Существует]");
                        }));

                        DirectoryInfo di1 = new DirectoryInfo(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files");

                        foreach (FileInfo file1 in di1.GetFiles())
                            file1.Delete();
                        foreach (DirectoryInfo subDirectory1 in di1.GetDirectories())
                            subDirectory1.Delete(true);

                        // The copy overwrites, so files from the archive replace game files at the
                        // same relative paths.
                        COPYDIR(PATH_GAME + @"\RBGD", PATH_GAME);
                        CHECK_SHAREDASSETS_LEVEL();
                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Папка Unity_Assets_Files");
                            TBLog.AppendText(Environment.NewLine + " - [Отсутствует]");
                        }));

                        COPYDIR(PATH_GAME + @"\RBGD", PATH_GAME);
                        CHECK_SHAREDASSETS_LEVEL();

                    }

                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Папка TALRIVEX");
                        TBLog.AppendText(Environment.NewLine + " - [Отсутствует]");

                    }));

                    // CreateDirectory returns the DirectoryInfo of the new folder, which is reused
                    // below to list the extracted files.
                    DirectoryInfo di = Directory.CreateDirectory(PATH_GAME + @"\RBGD");

                    if (STATUS_OFFLINE_INSTALL_ZIP)
                    {
                        ZipFile.ExtractToDirectory(PATH_ZIP_MENU, PATH_GAME + @"\RBGD");
                    }
                    else
                    {
                        ZipFile.ExtractToDirectory(PATH_ZIP, PATH_GAME + @"\RBGD");
                    }

                    // Copies the top-level extracted files into the game root with overwrite;
                    // COPYDIR below copies them again along with the subfolders.
                    foreach (FileInfo file in di.GetFiles())
                        file.CopyTo(PATH_GAME + @"\" + file.Name, true);

                    if (Directory.Exists(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files"))
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Папка Unity_Assets_Files");
                            TBLog.AppendText(Environment.NewLine + " - [Существует]");
                        }));

                        DirectoryInfo di1 = new DirectoryInfo(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files");

                        foreach (FileInfo file1 in di1.GetFiles())
                            file1.Delete();
                        foreach (DirectoryInfo subDirectory1 in di1.GetDirectories())
                            subDirectory1.Delete(true);


                        COPYDIR(PATH_GAME + @"\RBGD", PATH_GAME);
                        CHECK_SHAREDASSETS_LEVEL();
                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Папка Unity_Assets_Files");
                            TBLog.AppendText(Environment.NewLine + " - [Отсутствует]");
                        }));

                        COPYDIR(PATH_GAME + @"\RBGD", PATH_GAME);
                        CHECK_SHAREDASSETS_LEVEL();
                    }

                }
            }
            catch (Exception exk)
            {
                // Extraction or copy failures stop the install here; the backups already made stay
                // in place.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                }));

                Dialog_Error(exk.Message);

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
        }

        /// <summary>
        /// Recursive copy: for each subfolder it creates the matching target folder if missing and
        /// recurses into it, then copies this level's files with overwrite. Files in the target
        /// that are not in the source stay untouched.
        /// </summary>
        public void COPYDIR(string FromDir, string ToDir)
        {
            {
                DirectoryInfo dir = new DirectoryInfo(FromDir);
                foreach (DirectoryInfo subdir in dir.GetDirectories())
                {
                    if (!Directory.Exists(ToDir + @"\" + subdir.Name))
                        Directory.CreateDirectory(ToDir + @"\" + subdir.Name);
                    COPYDIR(subdir.FullName, ToDir + @"\" + subdir.Name);
                }

                foreach (string strFile in Directory.GetFiles(FromDir))
                {
                    // s keeps the leading backslash, for example for a source file ending in
                    // \RBGD\a.txt it is \a.txt, which is then appended after another separator.
                    string s = strFile.Substring(strFile.LastIndexOf('\\'), strFile.Length - strFile.LastIndexOf('\\'));
                    File.Copy(strFile, ToDir + @"\" + s, true);
                }
            }
        }

        /// <summary>
        /// Applies the installed files by mode, then cleans up and records the install. Modes 1 and
        /// 3 overwrite each listed level file in the data folder with its copy from the assets
        /// folder; modes 1 and 2 run the import tool once per listed shared-assets file. Only the
        /// target is checked for existence, so a level file missing from the assets folder makes
        /// File.Copy throw and stops the install through the catch.
        /// </summary>
        public void CHECK_SHAREDASSETS_LEVEL()
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Русифицируем файлы:");
            }));

            if (STATUS_INSTALL_RUS == 1)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " - [ТЕКСТУРЫ + ТЕКСТ]");
                }));

                // Level copies come first in mode 1, then the import tool runs over the
                // shared-assets files.
                foreach (string backuplevel in Level_Mass)
                {
                    string Text_Level_Source = PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files\" + backuplevel;
                    string Text_Level_Destination = PATH_GAME + @"\mysummercar_Data\" + backuplevel;
                 

                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backuplevel))
                    {
                        try
                        {
                            TBLog.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + backuplevel);
                                TBLog.AppendText(Environment.NewLine + " - [Русифицирую]");
                            }));

                            // Overwrite is needed because the target is the existing game file.
                            File.Copy(Text_Level_Source, Text_Level_Destination, true);
                        }
                        catch (IOException copyError)
                        {
                            TBLog.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + " - [Не вышло...]");
                                TBLog.AppendText(Environment.NewLine + copyError);
                            }));

                            Dialog_Error(copyError.Message);

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.Clear();
                                ITEM_FORM_DISABLED();
                                MAIN();
                            }));
                            // Returning skips the cleanup and the status save, so the install is
                            // not recorded.
                            return;
                        }
                        catch (Exception exk)
                        {
                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                            }));

                            Dialog_Error(exk.Message);

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.Clear();
                                ITEM_FORM_DISABLED();
                                MAIN();
                            }));
                            return;
                        }

                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " - Запускаю консоли");
                }));

                // Each tool run is waited for, so the files are processed one at a time in list
                // order.
                foreach (string backupsharedassets in SharedAssets_Mass)
                {
                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backupsharedassets))
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + backupsharedassets);
                            TBLog.AppendText(Environment.NewLine + " - [Русифицирую]");
                        }));

                        INSTALL_SHAREDASSETS_CMD(backupsharedassets);
                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }
            }

            // Mode 2 only runs the import tool; the level files are left as they are.
            if (STATUS_INSTALL_RUS == 2)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " - [ТЕКСТУРЫ]");
                    TBLog.AppendText(Environment.NewLine + " - Запускаю консоли");
                }));

                foreach (string backupsharedassets in SharedAssets_Mass)
                {
                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backupsharedassets))
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + backupsharedassets);
                            TBLog.AppendText(Environment.NewLine + " - [Русифицирую]");
                        }));

                        INSTALL_SHAREDASSETS_CMD(backupsharedassets);
                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }
            }

            // Mode 3 only copies level files; the import tool is not run, though the cleanup below
            // still deletes it.
            if (STATUS_INSTALL_RUS == 3)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " - [ТЕКСТ]");
                }));

                foreach (string backuplevel in Level_Mass)
                {


                    string Text_Level_Source = PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files\" + backuplevel;
                    string Text_Level_Destination = PATH_GAME + @"\mysummercar_Data\" + backuplevel;

                    if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backuplevel))
                    {
                        try
                        {
                            TBLog.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + backuplevel);
                                TBLog.AppendText(Environment.NewLine + " - [Русифицирую]");
                            }));

                            File.Copy(Text_Level_Source, Text_Level_Destination, true);
                        }
                        catch (IOException copyError)
                        {
                            TBLog.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + " - [Не вышло...]");
                                TBLog.AppendText(Environment.NewLine + copyError);
                            }));

                            Dialog_Error(copyError.Message);

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.Clear();
                                ITEM_FORM_DISABLED();
                                MAIN();
                            }));
                            return;
                        }
                        catch (Exception exk)
                        {
                      
                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                            }));

                            Dialog_Error(exk.Message);

                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                TBLog.Clear();
                                ITEM_FORM_DISABLED();
                                MAIN();
                            }));
                            return;
                        }

                    }
                    else
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не найден]");
                        }));
                    }
                }
            }

            // Cleanup after all modes once no copy has failed.
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Очистка мусора...");
            }));

            // Removes the extraction folder, the assets folder and the tool from the data folder,
            // then the archive that was used; in a manual install that is the file the user
            // picked.
            if (Directory.Exists(PATH_GAME + @"\RBGD"))
            {
                Directory.Delete(PATH_GAME + @"\RBGD", true);
            }
            if (Directory.Exists(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files"))
            {
                Directory.Delete(PATH_GAME + @"\mysummercar_Data\Unity_Assets_Files", true);
            }
            if (File.Exists(PATH_GAME + @"\mysummercar_Data\UnityEX.exe"))
            {
                File.Delete(PATH_GAME + @"\mysummercar_Data\UnityEX.exe");
            }

            if (STATUS_OFFLINE_INSTALL_ZIP)
            {
                
                if (File.Exists(PATH_ZIP_MENU))
                {
                    File.Delete(PATH_ZIP_MENU);
                }
            }
            else
            {
                if (File.Exists(PATH_ZIP))
                {
                    File.Delete(PATH_ZIP);
                }
            }

            // Records success: the page's version becomes the installed one, and STATUS_RUS 1
            // sends the next check into the installed branch.
            STATUS_OFFLINE_INSTALL_ZIP = false;
            VERSION_RUS = Convert.ToDouble(TXT_TEXT_VERSIONRUS);
            STATUS_RUS = 1;
            props.Fields.STATUSRUS = STATUS_RUS;
            props.Fields.VERSIONRUS = VERSION_RUS;
            props.WriteXml();

            // Re-enables every control and hides the download buttons and progress widgets, since
            // the installed version now matches the page.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                MMain_Tools.IsEnabled = true;
                BChecking_Info.IsEnabled = true;
                BDownload_App.IsEnabled = true;
                BDownload_Rus_All.IsEnabled = true;
                BDownload_Rus_Texture.IsEnabled = true;
                BDownload_Rus_Text.IsEnabled = true;
                BDonations.IsEnabled = true;
                BQiwi.IsEnabled = true;


                TBLog.AppendText(Environment.NewLine + " > Конец установки :)");
                LVersionRus_Good.Visibility = Visibility.Visible;
                LVersionRus_New.Visibility = Visibility.Hidden;
                LVersionRus_Warning.Visibility = Visibility.Hidden;

                BDownload_Rus_All.Visibility = Visibility.Hidden;
                BDownload_Rus_Texture.Visibility = Visibility.Hidden;
                BDownload_Rus_Text.Visibility = Visibility.Hidden;

                LSize.Visibility = Visibility.Hidden;
                LSpeed.Visibility = Visibility.Hidden;
                LSize_Text.Visibility = Visibility.Hidden;
                LSpeed_Text.Visibility = Visibility.Hidden;
                PBDownload.Visibility = Visibility.Hidden;
            }));
        }

        /// <summary>
        /// Runs the import tool from the data folder with the arguments import "name"; quote
        /// characters are removed from the name so it stays one quoted argument, for example
        /// sharedassets3.assets gives import "sharedassets3.assets". If the tool file is absent
        /// nothing runs, but the completed line is still logged.
        /// </summary>
        public void INSTALL_SHAREDASSETS_CMD(String sharedAssetsNUMBER)
        {
            ProcessStartInfo cmdsi = new ProcessStartInfo();
            cmdsi.FileName = PATH_GAME + @"\mysummercar_Data\UnityEX.exe";
            cmdsi.WorkingDirectory = PATH_GAME + @"\mysummercar_Data\";
            cmdsi.Arguments = "import \"" + sharedAssetsNUMBER.Replace("\"", "") + "\"";
            if (File.Exists(cmdsi.FileName))
            {
                using Process cmdprocess = new Process();
                cmdprocess.StartInfo = cmdsi;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                cmdprocess.StartInfo.UseShellExecute = false;
                cmdprocess.StartInfo.RedirectStandardOutput = true;
                cmdprocess.Start();
                // Reading all output before WaitForExit keeps the tool from stalling on a full
                // output pipe while this thread waits for it to exit.
                cmdprocess.StandardOutput.ReadToEnd();
                cmdprocess.WaitForExit();
            }

            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " - [Завершен]");
            }));
        }

        /// <summary>
        /// First restore stage, started from the menu: for each listed name whose _BACKUP.assets
        /// copy exists, the current file is deleted and the backup copied back in its place; the
        /// backup stays for later restores. Names without a backup are only logged.
        /// </summary>
        public void RECOVERY_SHAREDASSETS()
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Восстанавливаю sharedassets*.assets");
            }));

            foreach (string backupsharedassets in SharedAssets_Mass)
            {
                if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backupsharedassets.Replace(".assets", "_BACKUP.assets")))
                {
                    String FileForDelete = PATH_GAME + @"\mysummercar_Data\" + backupsharedassets;
                    String Source = PATH_GAME + @"\mysummercar_Data\" + backupsharedassets.Replace(".assets", "_BACKUP.assets");
                    String Destination = PATH_GAME + @"\mysummercar_Data\" + backupsharedassets;

                    try
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - " + backupsharedassets);
                            TBLog.AppendText(Environment.NewLine + " - [Удаляю]");
                            TBLog.AppendText(Environment.NewLine + " - [Восстанавливаю]");
                        }));

                        // The current file is deleted first because File.Copy without overwrite
                        // throws on an existing target.
                        File.Delete(FileForDelete);
                        File.Copy(Source, Destination);
                    }
                    catch (IOException copyError)
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                            TBLog.AppendText(Environment.NewLine + copyError);
                        }));

                        Dialog_Error(copyError.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        // Returning here stops the chain, so STATUS_RUS is not reset and MAIN is
                        // not rerun by it.
                        return;
                    }
                    catch (Exception exm)
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                        }));

                        Dialog_Error(exm.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        return;
                    }

                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " - [Бекап не найден]");
                    }));
                }
            }
            // Next stage on a new thread once every listed file has been handled.
            recovery_level = new Thread(RECOVERY_LEVEL);
            recovery_level.Start();
        }

        /// <summary>
        /// Second restore stage: the backup is the level file name with _BACKUP appended, matching
        /// BACKUP_LEVEL.
        /// </summary>
        public void RECOVERY_LEVEL()
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Восстанавливаю level*");
            }));

            foreach (string backuplevel in Level_Mass)
            {
                if (File.Exists(PATH_GAME + @"\mysummercar_Data\" + backuplevel + "_BACKUP"))
                {
                    String FileForDelete = PATH_GAME + @"\mysummercar_Data\" + backuplevel;
                    String Source = PATH_GAME + @"\mysummercar_Data\" + backuplevel + "_BACKUP";
                    String Destination = PATH_GAME + @"\mysummercar_Data\" + backuplevel;

                    try
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - " + backuplevel);
                            TBLog.AppendText(Environment.NewLine + " - [Удаляю]");
                            TBLog.AppendText(Environment.NewLine + " - [Восстанавливаю]");
                        }));

                        File.Delete(FileForDelete);
                        File.Copy(Source, Destination);

                    }
                    catch (IOException copyError)
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                            TBLog.AppendText(Environment.NewLine + copyError);
                        }));

                        Dialog_Error(copyError.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        return;
                    }
                    catch (Exception exm)
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                        }));

                        Dialog_Error(exm.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        return;
                    }

                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " - [Бекап не найден]");
                    }));
                }
            }
            // The third stage starts once this one finished without an error.
            recovery_other = new Thread(RECOVERY_OTHER);
            recovery_other.Start();
        }

        /// <summary>
        /// Third restore stage, using the same naming as BACKUP_OTHER with _BACKUP before the last
        /// four characters. After the loop it marks the translation as not installed and reruns
        /// MAIN through the dispatcher.
        /// </summary>
        public void RECOVERY_OTHER()
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Восстанавливаю other.*");
            }));

            foreach (string backupother in Other_Mass)
            {
                if (File.Exists(PATH_GAME + backupother.Substring(0, backupother.Length - 4) + "_BACKUP" + backupother.Substring(backupother.Length - 4, 4)))
                {
                    String FileForDelete = PATH_GAME + backupother;
                    String Source = PATH_GAME + backupother.Substring(0, backupother.Length - 4) + "_BACKUP" + backupother.Substring(backupother.Length - 4, 4);
                    String Destination = PATH_GAME + backupother;

                    try
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - " + backupother);
                            TBLog.AppendText(Environment.NewLine + " - [Удаляю]");
                            TBLog.AppendText(Environment.NewLine + " - [Восстанавливаю]");
                        }));

                        File.Delete(FileForDelete);
                        File.Copy(Source, Destination);

                    }
                    catch (IOException copyError)
                    {
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " - [Не вышло]");
                            TBLog.AppendText(Environment.NewLine + copyError);
                        }));

                        Dialog_Error(copyError.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        return;
                    }
                    catch (Exception exm)
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                        }));

                        Dialog_Error(exm.Message);

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.Clear();
                            ITEM_FORM_DISABLED();
                            MAIN();
                        }));
                        return;
                    }
                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " - [Бекап не найден]");
                    }));
                }
            }

            // Saved as not installed even when some files had no backup to restore.
            STATUS_RUS = 0;
            props.Fields.STATUSRUS = STATUS_RUS;
            props.WriteXml();

            // MAIN is queued on the UI thread, so the check restarts from the saved settings.
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Восстановление окончено");
                MAIN();
            }));
        }

        /// <summary>
        /// Prepares the program update: the target is the current directory plus the product name
        /// and _NEW.exe. The progress bar stays hidden; only the size and speed labels are shown.
        /// </summary>
        private void BDownload_App_Click(object sender, RoutedEventArgs e)
        {
            LSize.Visibility = Visibility.Visible;
            LSpeed.Visibility = Visibility.Visible;
            LSize_Text.Visibility = Visibility.Visible;
            LSpeed_Text.Visibility = Visibility.Visible;
            PBDownload.Visibility = Visibility.Hidden;

            ITEM_FORM_DISABLED();

            // When the running assembly's file exists, an older _NEW file is deleted first; every
            // branch sets the same PATH_APP.
            if (File.Exists(System.Reflection.Assembly.GetExecutingAssembly().Location))
            {
                if(File.Exists(Directory.GetCurrentDirectory() + @"\" + System.Windows.Forms.Application.ProductName + "_NEW.exe"))
                {
                    File.Delete(Directory.GetCurrentDirectory() + @"\" + System.Windows.Forms.Application.ProductName + "_NEW.exe");
                    PATH_APP = Directory.GetCurrentDirectory() + @"\" + System.Windows.Forms.Application.ProductName + "_NEW.exe";
                }
                else
                {
                    PATH_APP = Directory.GetCurrentDirectory() + @"\" + System.Windows.Forms.Application.ProductName + "_NEW.exe";
                }
                
            }
            else
            {
                PATH_APP = Directory.GetCurrentDirectory() + @"\" + System.Windows.Forms.Application.ProductName + "_NEW.exe";
            }

            // The download starts on a background thread, as for the archive.
            download_app = new Thread(DOWNLOAD_APP) { IsBackground = true };
            download_app.Start();
        }

        /// <summary>
        /// Same pattern as DOWNLOAD_RUSZIP with SW_EXE and the program link: the call returns at
        /// once, only setup errors are caught here, and the outcome arrives in Completed_APP.
        /// </summary>
        public void DOWNLOAD_APP()
        {
            try
            {
                WebClient wc = new WebClient();
                wc.DownloadFileCompleted += Completed_APP;
                wc.DownloadProgressChanged += ProgressChanged_APP;

                Uri uri = new Uri(HTTP_LINK_APP_REQUEST);

                SW_EXE.Start();
                wc.DownloadFileAsync(uri, PATH_APP);
            }
            catch (WebException exc)
            {
                switch (exc.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.CacheEntryNotFound);
                        }));
                        break;

                    case WebExceptionStatus.ConnectFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectFailure);
                        }));
                        break;

                    case WebExceptionStatus.ConnectionClosed:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ConnectionClosed);
                        }));
                        break;

                    case WebExceptionStatus.KeepAliveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.KeepAliveFailure);
                        }));
                        break;

                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.MessageLengthLimitExceeded);
                        }));
                        break;

                    case WebExceptionStatus.NameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.NameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.Pending:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Pending);
                        }));
                        break;

                    case WebExceptionStatus.PipelineFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.PipelineFailure);
                        }));
                        break;

                    case WebExceptionStatus.ProtocolError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProtocolError);
                        }));
                        break;

                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ProxyNameResolutionFailure);
                        }));
                        break;

                    case WebExceptionStatus.ReceiveFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ReceiveFailure);
                        }));
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestCanceled);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByCachePolicy);
                        }));
                        break;

                    case WebExceptionStatus.RequestProhibitedByProxy:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.RequestProhibitedByProxy);
                        }));
                        break;

                    case WebExceptionStatus.SecureChannelFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SecureChannelFailure);
                        }));
                        break;

                    case WebExceptionStatus.SendFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.SendFailure);
                        }));
                        break;

                    case WebExceptionStatus.ServerProtocolViolation:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.ServerProtocolViolation);
                        }));
                        break;

                    case WebExceptionStatus.Success:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Success);
                        }));
                        break;

                    case WebExceptionStatus.Timeout:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.Timeout);
                        }));
                        break;

                    case WebExceptionStatus.TrustFailure:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.TrustFailure);
                        }));
                        break;

                    case WebExceptionStatus.UnknownError:
                        TBLog.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + " > Ошибка - " + WebExceptionStatus.UnknownError);
                        }));
                        break;
                }

                // Setup failures show the dialog and rerun the check.
                Dialog_Error(exc.Status.ToString());

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
            catch (Exception exm)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Ошибка - Не определена...");
                }));

                Dialog_Error(exm.Message);

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.Clear();
                    ITEM_FORM_DISABLED();
                    MAIN();
                }));
            }
        }

        /// <summary>
        /// Same arithmetic as ProgressChanged_RUSZIP, timed with SW_EXE; PBDownload receives values
        /// even though BDownload_App_Click keeps it hidden.
        /// </summary>
        void ProgressChanged_APP(object sender, DownloadProgressChangedEventArgs e)
        {
            LSpeed_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                LSpeed_Text.Content = String.Format("{0} кб/с", (e.BytesReceived / 1024d / SW_EXE.Elapsed.TotalSeconds).ToString("0.00"));
            }));

            PBDownload.Dispatcher.BeginInvoke((Action)(() =>
            {
                PBDownload.Value = e.ProgressPercentage;
                Console.WriteLine("СКАЧИВАНИЕ: " + e.ProgressPercentage);
            }));

            LSize_Text.Dispatcher.BeginInvoke((Action)(() =>
            {
                LSize_Text.Content = String.Format("{0} МБ / {1} МБ",
                    (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
                    (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
            }));
        }

        /// <summary>
        /// Completion handler for the program. On success it saves the page's version as the
        /// program version, tells the user and exits with code 0; the running file is not replaced,
        /// the new one has to be started by hand. On failure the partial file is deleted. Either
        /// way the widgets are reset and the controls enabled when the process has not exited.
        /// </summary>
        void Completed_APP(object sender, AsyncCompletedEventArgs e)
        {
            SW_EXE.Reset();
            ((WebClient)sender).Dispose();

            if (e.Cancelled || e.Error != null)
            {
                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Неудачно...");
                }));

                // Partial or empty file removed; no error dialog is shown on this path.
                File.Delete(PATH_APP);

            }
            else
            {
                if (File.Exists(PATH_APP))
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Удачно...");
                    }));

                    // Saved before exiting, so the next start compares against the new version.
                    VERSION_APP = Convert.ToDouble(TXT_TEXT_VERSIONAPP);
                    props.Fields.VERSIONAPP = VERSION_APP;
                    props.WriteXml();

                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        BDownload_App.Visibility = Visibility.Hidden;
                    }));

                    // The message box blocks until dismissed; only then does the process exit.
                    System.Windows.Forms.MessageBox.Show("Загрузка окончена!" + Environment.NewLine + "Сейчас приложение будет закрыто!" + Environment.NewLine + "Появится новое \"" + System.Windows.Forms.Application.ProductName + "_NEW.exe\", запустите его!");
                    Environment.Exit(0);
                    System.Windows.Forms.Application.Exit();
                }
                else
                {
                    TBLog.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        TBLog.AppendText(Environment.NewLine + " > Неудачно...");
                    }));

                }
            }

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                LSpeed_Text.Content = "---";
                LSize_Text.Content = "---";
                PBDownload.Value = 0;
            }));

        // Reached only when the process did not exit, that is after a failure or a missing file.
        ITEM_FORM_ENABLED();
        }

        /// <summary>
        /// Shows the donor text parsed from the page; it stays empty until the first successful
        /// fetch.
        /// </summary>
        private void BDonations_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(TXT_TEXT_DONATEPEOPLE, "Список меценатов", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// Forced backup from the menu after confirmation. Mode 0 keeps BACKUP_OTHER from starting
        /// UNZIP, and status 2 makes each stage copy again, replacing existing backups with the
        /// current files. These statuses are set in memory only; each stage saves 1 once it copies.
        /// </summary>
        private void MMain_Tools_Backup_Click(object sender, RoutedEventArgs e)
        {
            Backup_Result = System.Windows.Forms.MessageBox.Show("В папке с игрой найдены файлы бекапа, вы согласны на перезапись бекапа?!", "Предупреждение!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);

            if (Backup_Result == System.Windows.Forms.DialogResult.Yes)
            {
                STATUS_INSTALL_RUS = 0;
                STATUS_BACKUP_SA = 2;
                STATUS_BACKUP_LVL = 2;
                STATUS_BACKUP_OTHR = 2;

                TBLog.Dispatcher.BeginInvoke((Action)(() =>
                {
                    TBLog.AppendText(Environment.NewLine + " > Запускаю процесс бекапа");
                }));

                backup_sharedassets = new Thread(BACKUP_SHAREDASSETS);
                backup_sharedassets.Start();
            }

        }

        /// <summary>
        /// Starts the restore chain; the lists it reads are filled by the parse chain that ends by
        /// enabling this menu.
        /// </summary>
        private void MMain_Tools_Unbackup_Click(object sender, RoutedEventArgs e)
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Запускаю процесс восстановления");
            }));

            recovery_sharedassets = new Thread(RECOVERY_SHAREDASSETS);
            recovery_sharedassets.Start();
        }

        /// <summary>
        /// Manual install from a local archive, handled by GetPathZip.
        /// </summary>
        private void MMain_Tools_InstallRus_Click(object sender, RoutedEventArgs e)
        {
            GetPathZip();
        }

        /// <summary>
        /// Full reset: deletes the settings file, blanks paths, texts and statuses, saves the
        /// blanks through props and reruns MAIN, which recomputes the paths and searches for the
        /// game folder again. VERSION_APP is not reset.
        /// </summary>
        private void MMain_Tools_AllClearSettings_Click(object sender, RoutedEventArgs e)
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Полное удаление...");
            }));

            FileInfo info = new FileInfo(PATH_OPTIONS);
            if (info.Exists) info.Delete();

            PATH_DOCUMENTS = "";
            PATH_GAME = "";
            PATH_DISK = "";
            PATH_OPTIONS = "";
            PATH_ZIP = "";
            PATH_ZIP_MENU = "";
            PATH_APP = "";

            NAME_FILE_APP = "";
            HTTP_LINK_INFO_REQUEST = "http://updates.example/index.html";
            HTTP_LINK_ZIP_REQUEST = string.Empty;
            HTTP_LINK_APP_REQUEST = string.Empty;
            HTTP_LINK_INFO_RESPONSE = string.Empty;
            HTTP_LINK_ZIP_RESPONSE = string.Empty;
            HTTP_LINK_APP_RESPONSE = string.Empty;

            CHANGELOG_TEXT = string.Empty;
            TXT_TEXT_UPDATETEXT = string.Empty;
            TXT_TEXT_DONATEPEOPLE = string.Empty;
            TXT_TEXT_DATEGAME = string.Empty;
            TXT_TEXT_DATERUS = string.Empty;
            TXT_TEXT_VERSIONRUS = string.Empty;
            TXT_TEXT_VERSIONAPP = string.Empty;
            TXT_TEXT_LIST_SHAREDASSETS = string.Empty;
            TXT_TEXT_LIST_SHAREDASSETS_BACKUP = string.Empty;
            TXT_TEXT_LIST_LEVEL = string.Empty;
            TXT_TEXT_LIST_LEVEL_BACKUP = string.Empty;
            TXT_TEXT_LIST_OTHER = string.Empty;
            TXT_TEXT_LIST_OTHER_BACKUP = string.Empty;
            // Array.Clear throws on a null array and otherwise sets the elements to null while
            // keeping the length; the arrays are created by the parse chain, which ends by
            // enabling the menu holding this handler.
            Array.Clear(SharedAssets_Mass, 0, SharedAssets_Mass.Length);
            Array.Clear(SharedAssets_MassBACKUP, 0, SharedAssets_MassBACKUP.Length);
            Array.Clear(Level_Mass, 0, Level_Mass.Length);
            Array.Clear(Level_MassBACKUP, 0, Level_MassBACKUP.Length);
            Array.Clear(Other_Mass, 0, Other_Mass.Length);
            Array.Clear(Other_MassBACKUP, 0, Other_MassBACKUP.Length);

            STATUS_RUN_APP = 0;
            STATUS_INSTALL_RUS = 0;
            STATUS_RUS = 0;
            STATUS_BACKUP_SA = 0;
            STATUS_BACKUP_LVL = 0;
            STATUS_BACKUP_OTHR = 0;
            STATUS_ERROR_INFO = 0;
            STATUS_OFFLINE_INSTALL_ZIP = false;

            VERSION_RUS = 0;

            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;
            LVersionRus_New.Visibility = Visibility.Hidden;
            LVersionRus_Good.Visibility = Visibility.Hidden;
            LVersionRus_Warning.Visibility = Visibility.Hidden;
            LVersionGame_Text.Content = "---";
            LVersionRus_Text.Content = "---";
            TBUpdate.Clear();
            LSpeed_Text.Content = "---";
            LSize_Text.Content = "---";

            TBLog.Clear();

            props.Fields.STATUSRUNAPP = STATUS_RUN_APP;
            props.Fields.STATUSRUS = STATUS_RUS;
            props.Fields.STATUSBACKUPSA = STATUS_BACKUP_SA;
            props.Fields.STATUSBACKUPLVL = STATUS_BACKUP_LVL;
            props.Fields.STATUSBACKUPOTHR = STATUS_BACKUP_OTHR;
            props.Fields.PATHGAME = PATH_GAME;
            props.Fields.PATHDISK = PATH_DISK;
            props.Fields.VERSIONRUS = VERSION_RUS;
            // Saves the blank values; MAIN reads them back right away.
            props.WriteXml();

            MAIN();
        }

        /// <summary>
        /// Forgets install and backup state without touching any file: the next check treats the
        /// translation as not installed with no stored version, and the next install backs up every
        /// group again.
        /// </summary>
        private void MMain_Tools_ClearInfoRus_Click(object sender, RoutedEventArgs e)
        {
            TBLog.Dispatcher.BeginInvoke((Action)(() =>
            {
                TBLog.AppendText(Environment.NewLine + " > Удаление информации об установке русификатора...");
            }));

            STATUS_RUS = 0;
            STATUS_BACKUP_SA = 0;
            STATUS_BACKUP_LVL = 0;
            STATUS_BACKUP_OTHR = 0;
            VERSION_RUS = 0;

            props.Fields.STATUSRUS = STATUS_RUS;
            props.Fields.STATUSBACKUPSA = STATUS_BACKUP_SA;
            props.Fields.STATUSBACKUPLVL = STATUS_BACKUP_LVL;
            props.Fields.STATUSBACKUPOTHR = STATUS_BACKUP_OTHR;
            props.Fields.VERSIONRUS = VERSION_RUS;
            props.WriteXml();

            MMain_Tools.IsEnabled = false;
            BChecking_Info.IsEnabled = false;
            BDownload_App.IsEnabled = false;
            BDownload_Rus_All.IsEnabled = false;
            BDownload_Rus_Texture.IsEnabled = false;
            BDownload_Rus_Text.IsEnabled = false;
            BDonations.IsEnabled = false;
            BQiwi.IsEnabled = false;
            LVersionRus_New.Visibility = Visibility.Hidden;
            LVersionRus_Good.Visibility = Visibility.Hidden;
            LVersionRus_Warning.Visibility = Visibility.Hidden;
            LVersionGame_Text.Content = "---";
            LVersionRus_Text.Content = "---";
            TBUpdate.Clear();
            LSpeed_Text.Content = "---";
            LSize_Text.Content = "---";
            TBLog.Clear();
            MAIN();
        }

        /// <summary>
        /// Menu action for choosing a different game folder.
        /// </summary>
        private void MMain_Tools_SetNewPathGame_Click(object sender, RoutedEventArgs e)
        {
            GetPathGameAgain();
        }

        /// <summary>
        /// Menu action that opens the about box.
        /// </summary>
        private void MMain_Tools_About_Click(object sender, RoutedEventArgs e)
        {
            Dialog_About();
        }

        /// <summary>
        /// Modal prompt used when no usable folder is known. Cancel on either dialog exits the
        /// process; an invalid folder reopens the prompt by recursion until a folder holding the
        /// data folder and the executable is chosen. A valid pick is saved together with its drive.
        /// </summary>
        public void GetPathGame()
        {
            DialogInfoPath_Result = System.Windows.Forms.MessageBox.Show("Выберите путь к корню игры!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information);

            if (DialogInfoPath_Result == System.Windows.Forms.DialogResult.OK)
            {
                // A new picker on every call, so the one replaced by a recursive call is not
                // reused.
                DialogPathGame_FBD = new System.Windows.Forms.FolderBrowserDialog();
                DialogPathGame_FBD.ShowNewFolderButton = false;
                GetPathGame_Result = DialogPathGame_FBD.ShowDialog();

                if (GetPathGame_Result == System.Windows.Forms.DialogResult.OK)
                {

                    // Same check MAIN applies to a saved path: the data folder and the executable
                    // must both exist under the pick.
                    if (Directory.Exists(DialogPathGame_FBD.SelectedPath + @"\mysummercar_Data\") && File.Exists(DialogPathGame_FBD.SelectedPath + @"//mysummercar.exe"))
                    {
                        PATH_GAME = DialogPathGame_FBD.SelectedPath;
                        PATH_DISK = PATH_GAME;
                        // Drive prefix, for example D:\Games\Root gives D:.
                        PATH_DISK = PATH_DISK.Substring(0, 2);

                        props.Fields.PATHGAME = PATH_GAME;
                        props.Fields.PATHDISK = PATH_DISK;
                        props.WriteXml();

                        Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                        Console.WriteLine("[Диск из пути]: " + PATH_DISK);
                    }
                    else
                    {
                        // Recursion repeats the info box and the picker until a valid folder or
                        // Cancel.
                        GetPathGame();
                    }

                    Console.WriteLine(DialogPathGame_FBD.SelectedPath);
                    DialogPathGame_FBD.Dispose();
                }

                if (GetPathGame_Result == System.Windows.Forms.DialogResult.Cancel)
                {
                    DialogPathGame_FBD.Dispose();
                    // Without a game folder nothing else can run, so Cancel ends the process.
                    Environment.Exit(0);
                    System.Windows.Forms.Application.Exit();
                }
            }

            if (DialogInfoPath_Result == System.Windows.Forms.DialogResult.Cancel)
            {
                Environment.Exit(0);
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// Menu action for changing folders. Unlike GetPathGame, Cancel here only closes the
        /// picker. A valid pick saves the folder, resets install and backup state and reruns MAIN;
        /// an invalid pick falls back to GetPathGame, where Cancel exits.
        /// </summary>
        public void GetPathGameAgain()
        {
            DialogPathGameAgain_FBD = new System.Windows.Forms.FolderBrowserDialog();
            DialogPathGameAgain_FBD.ShowNewFolderButton = false;
            GetPathGameAgain_Result = DialogPathGameAgain_FBD.ShowDialog();

            if (GetPathGameAgain_Result == System.Windows.Forms.DialogResult.OK)
            {

                if (Directory.Exists(DialogPathGameAgain_FBD.SelectedPath + @"\mysummercar_Data\") && File.Exists(DialogPathGameAgain_FBD.SelectedPath + @"//mysummercar.exe"))
                {
                    PATH_GAME = DialogPathGameAgain_FBD.SelectedPath;
                    PATH_DISK = PATH_GAME;
                    PATH_DISK = PATH_DISK.Substring(0, 2);

                    props.Fields.PATHGAME = PATH_GAME;
                    props.Fields.PATHDISK = PATH_DISK;
                    props.WriteXml();

                    Console.WriteLine("[Путь до игры]: " + PATH_GAME);
                    Console.WriteLine("[Диск из пути]: " + PATH_DISK);

                    // The saved install and backup state belongs to the previous folder, so it is
                    // cleared and saved for the new one.
                    STATUS_RUS = 0;
                    STATUS_BACKUP_SA = 0;
                    STATUS_BACKUP_LVL = 0;
                    STATUS_BACKUP_OTHR = 0;
                    VERSION_RUS = 0;

                    props.Fields.STATUSRUS = STATUS_RUS;
                    props.Fields.STATUSBACKUPSA = STATUS_BACKUP_SA;
                    props.Fields.STATUSBACKUPLVL = STATUS_BACKUP_LVL;
                    props.Fields.STATUSBACKUPOTHR = STATUS_BACKUP_OTHR;
                    props.Fields.VERSIONRUS = VERSION_RUS;
                    props.WriteXml();

                    MMain_Tools.IsEnabled = false;
                    BChecking_Info.IsEnabled = false;
                    BDownload_App.IsEnabled = false;
                    BDownload_Rus_All.IsEnabled = false;
                    BDownload_Rus_Texture.IsEnabled = false;
                    BDownload_Rus_Text.IsEnabled = false;
                    BDonations.IsEnabled = false;
                    BQiwi.IsEnabled = false;
                    LVersionRus_New.Visibility = Visibility.Hidden;
                    LVersionRus_Good.Visibility = Visibility.Hidden;
                    LVersionRus_Warning.Visibility = Visibility.Hidden;
                    LVersionGame_Text.Content = "---";
                    LVersionRus_Text.Content = "---";
                    TBUpdate.Clear();
                    LSpeed_Text.Content = "---";
                    LSize_Text.Content = "---";

                    TBLog.Clear();
                    MAIN();
                }
                else
                {
                    // Falls back to the startup prompt, which keeps asking until a valid folder or
                    // Cancel.
                    GetPathGame();
                }

                Console.WriteLine(DialogPathGameAgain_FBD.SelectedPath);
                DialogPathGameAgain_FBD.Dispose();
            }

            if (GetPathGameAgain_Result == System.Windows.Forms.DialogResult.Cancel)
            {
                DialogPathGameAgain_FBD.Dispose();
            }
        }

        /// <summary>
        /// Asks for a local archive, then for the install mode from Dialog_Zip_Menu. A mode other
        /// than 0 starts the backup chain with the picked file as the source; closing the mode
        /// dialog without a button returns 0 and nothing starts. A file that no longer exists
        /// reopens the picker.
        /// </summary>
        public void GetPathZip()
        {
            DialogPathZip_OFD.Filter = "zip files (*.zip)|*.zip";
            DialogPathZip_OFD.RestoreDirectory = true;
            DialogPathZip_OFD.Title = "ВЫБЕРИТЕ АРХИВ С РУСИФИКАТОРОМ!";

            GetPathZip_Result = DialogPathZip_OFD.ShowDialog();
            if (GetPathZip_Result == System.Windows.Forms.DialogResult.OK)
            {
                if (File.Exists(DialogPathZip_OFD.FileName))
                {
                    // Blocks until the mode form closes; 1 to 3 match STATUS_INSTALL_RUS.
                    int OfflineInstallResult = Dialog_Zip_Menu();

                    if (OfflineInstallResult != 0)
                    {
                        ITEM_FORM_DISABLED();

                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TBLog.AppendText(Environment.NewLine + Environment.NewLine + " > РУЧНАЯ УСТАНОВКА <");
                        }));

                        PATH_ZIP_MENU = DialogPathZip_OFD.FileName;
                        // Makes UNZIP and the cleanup use PATH_ZIP_MENU instead of the download
                        // target.
                        STATUS_OFFLINE_INSTALL_ZIP = true;
                        STATUS_INSTALL_RUS = OfflineInstallResult;

                        // Same chain as after a download, skipping only the network step.
                        backup_sharedassets  = new Thread(BACKUP_SHAREDASSETS);
                        backup_sharedassets.Start();
                    }
                }
                else
                {
                    GetPathZip();
                }
                DialogPathZip_OFD.Dispose();
            }
        }

        /// <summary>
        /// Builds a small modal form with three buttons; each sets click to 1, 2 or 3 and closes
        /// the form, matching the install modes. ShowDialog blocks until the form closes, so the
        /// write from the lambda is visible when it returns; closing through the window frame
        /// leaves 0.
        /// </summary>
        public static int Dialog_Zip_Menu()
        {
            int click = 0;

            System.Windows.Forms.Form dzm = new System.Windows.Forms.Form();

            dzm.Width = 330;
            dzm.Height = 110;
            dzm.Text = "Выбор типа ручной установки";
            dzm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            dzm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;


            System.Windows.Forms.Label labelChooseRUS = new System.Windows.Forms.Label() { Left = 23, Top = 10, Text = "Выберите что именно вы хотите русифицировать!" };
            System.Windows.Forms.Button buttonAllRUS = new System.Windows.Forms.Button() { Left = 10, Top = 40, Text = "[ТЕКСТУРЫ+ТЕКСТ]" };
            System.Windows.Forms.Button buttonTexturesRUS = new System.Windows.Forms.Button() { Left = 140, Top = 40, Text = "[ТЕКСТУРЫ]" };
            System.Windows.Forms.Button buttonTextRUS = new System.Windows.Forms.Button() { Left = 226, Top = 40, Text = "[ТЕКСТ]" };

            labelChooseRUS.AutoSize = true;
            buttonAllRUS.AutoSize = true;
            buttonTexturesRUS.AutoSize = true;
            buttonTextRUS.AutoSize = true;

            dzm.Focus();

            // The lambdas capture the local click, so the button handlers can set the value
            // returned below.
            buttonAllRUS.Click += (sender, e) => { click = 1; dzm.Close(); };
            buttonTexturesRUS.Click += (sender, e) => { click = 2; dzm.Close(); };
            buttonTextRUS.Click += (sender, e) => { click = 3; dzm.Close(); };

            dzm.Controls.Add(buttonAllRUS);
            dzm.Controls.Add(buttonTexturesRUS);
            dzm.Controls.Add(buttonTextRUS);
            dzm.Controls.Add(labelChooseRUS);
            dzm.ShowDialog();

            return click;
        }

        /// <summary>
        /// Builds and shows a modal about box with a picture from the resources, a text label and
        /// an OK button that closes it.
        /// </summary>
        public void Dialog_About()
        {
            System.Windows.Forms.Form da = new System.Windows.Forms.Form();

            da.Width = 335;
            da.Height = 255;
            da.Text = "Выбор типа ручной установки";
            da.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            da.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            System.Windows.Forms.PictureBox PellaTia_PictureBox = new System.Windows.Forms.PictureBox() { Left = 10, Top = 10, Image = Properties.Resources.PellaTia_Logo, SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage };
            System.Windows.Forms.Label PellaTia_Text = new System.Windows.Forms.Label() { Left = 23, Top = 120, Text = "Русификатор создан благодаря PellaTia." + Environment.NewLine + "Официальный источник: community.example" + Environment.NewLine + Environment.NewLine + "© Иванов И.И. (PellaTia) — 2017" + Environment.NewLine + "Все права защищены" };
            System.Windows.Forms.Button PellaTia_OK = new System.Windows.Forms.Button() { Left = 125, Top = 185, Text = "ОК" };

            PellaTia_Text.AutoSize = true;
            PellaTia_OK.AutoSize = true;

            PellaTia_PictureBox.Width = 300;
            PellaTia_PictureBox.Height = 100;

            da.Focus();

            PellaTia_OK.Click += (sender, e) => { da.Close(); };

            da.Controls.Add(PellaTia_PictureBox);
            da.Controls.Add(PellaTia_OK);
            da.Controls.Add(PellaTia_Text);
            da.ShowDialog();

        }

        /// <summary>
        /// Error box used by most failure paths, mostly from worker threads. The window is disabled
        /// through the dispatcher while it is open. Yes opens a page through the shell and
        /// re-enables the window, No only re-enables it, Cancel exits the process. The text
        /// includes the Windows product name read from the registry.
        /// </summary>
        public void Dialog_Error(String TEXT)
        {

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.IsEnabled = false;
            }));

            // MessageBox.Show blocks the calling thread, so the retry each caller queues after
            // this call is posted only once the user answers.
            Error_Result = System.Windows.Forms.MessageBox.Show("Пожалуйста, сделайте скрин данной ошибки и отправьте в личные сообщения группы community.example" + Environment.NewLine + "---------------------------" + Environment.NewLine + "Ошибка: " + TEXT + Environment.NewLine + "---------------------------" + Environment.NewLine + "Версия ОС: " + Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", "") + Environment.NewLine + "---------------------------" + Environment.NewLine + Environment.NewLine + "ДА - ОТКРОЕТСЯ ЛС С ГРУППОЙ" + Environment.NewLine + "НЕТ - ЗАКРОЕТСЯ ОШИБКА" + Environment.NewLine + "ОТМЕНА - ЗАКРОЕТСЯ ПРОГРАММА", "ОШИБКА!", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning);

            // The same answer both opens the page and re-enables the window, so the caller's
            // queued retry can then proceed.
            if (Error_Result == System.Windows.Forms.DialogResult.Yes)
            {
                Process.Start("https://community.example/write");

                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.IsEnabled = true;
                }));
            }

            if (Error_Result == System.Windows.Forms.DialogResult.No)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.IsEnabled = true;
                }));
            }

            // Cancel ends the process right away; the caller's retry is never queued.
            if (Error_Result == System.Windows.Forms.DialogResult.Cancel)
            {
                Environment.Exit(0);
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// Yes queues a reset of labels, texts and log on the UI thread and then calls MAIN
        /// directly on the calling thread; No exits the process.
        /// </summary>
        public void OfflineChecking_Error()
        {
            OfflineChecking = System.Windows.Forms.MessageBox.Show("Из-за ошибки, программа не может работать дальше." + Environment.NewLine + Environment.NewLine + "Yes - Перепроверка для возможного исправления!" + Environment.NewLine + "No - Закрытие программы", "Предупреждение!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);

            if (OfflineChecking == System.Windows.Forms.DialogResult.Yes)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    MMain_Tools.IsEnabled = false;
                    BChecking_Info.IsEnabled = false;
                    BDownload_App.IsEnabled = false;
                    BDownload_Rus_All.IsEnabled = false;
                    BDownload_Rus_Texture.IsEnabled = false;
                    BDownload_Rus_Text.IsEnabled = false;
                    BDonations.IsEnabled = false;
                    BQiwi.IsEnabled = false;
                    LVersionRus_New.Visibility = Visibility.Hidden;
                    LVersionRus_Good.Visibility = Visibility.Hidden;
                    LVersionRus_Warning.Visibility = Visibility.Hidden;
                    LVersionGame_Text.Content = "---";
                    LVersionRus_Text.Content = "---";
                    TBUpdate.Clear();
                    LSpeed_Text.Content = "---";
                    LSize_Text.Content = "---";

                    TBLog.Clear();
                }));

                MAIN();
            }

            if (OfflineChecking == System.Windows.Forms.DialogResult.No)
            {
                Environment.Exit(0);
                System.Windows.Forms.Application.Exit();
            }


        }

        /// <summary>
        /// Keeps the newest log line visible: after every append the caret moves to the end and the
        /// box scrolls down. Focus moves keyboard focus to the log each time.
        /// </summary>
        private void TBLog_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TBLog.Focus();
            TBLog.CaretIndex = TBLog.Text.Length;
            TBLog.ScrollToEnd();
        }

        /// <summary>
        /// Opens a fixed page through the shell when the label is clicked.
        /// </summary>
        private void LVK_Link_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://developer.example");
        }

        /// <summary>
        /// Opens a fixed page through the shell when the label is clicked.
        /// </summary>
        private void LVKGroup_Link_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://community.example");
        }

        /// <summary>
        /// Opens a fixed payment page with a preset amount through the shell.
        /// </summary>
        private void BQiwi_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://qiwi.com/payment/form/99?amountFraction=00&extra%5B%27account%27%5D=+70000000000&amountInteger=100");
        }
    }
}
