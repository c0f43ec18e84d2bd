/*
 * Holds the program's shared state in static fields and drives its lifetime. Main installs
 * exception handlers, allows one running instance through a named mutex and shows a wait dialog.
 * Start then loads settings, prepares and opens the Jet databases, deserializes the sources and
 * starts the mailer before the main form runs. Stop saves settings and stops the mailer after the
 * message loop ends or a startup exception is shown. DatabaseHelper reads AppState.cn and
 * Settings, so these fields must be set in Start's order.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Data.OleDb;

using ZendaDor;
using ZendaDor.SMTP;
using Common;
using AppCommon;

namespace Verifier
{
	public class AppState
	{
		public static string HKEY = @"SOFTWARE\Email Software Inc\Email Verifier";
		public static string HomePage = "http://www.verifier.example/email_verifier.html";
		public static string BuyNowPage = "http://secure.emetrix.com/order/product.asp?PID=PRODUCT_ID";
		public static string SupportEmail = "mailto:support@verifier.example";

		public static Settings Settings;
		public static DBSources DBSources;
		public static Databases Databases;
		public static TextSources TextSources;
		public static ZendaDor.DNS.DnsResolver DnsResolver;
        
		public static Conveyer Conveyer;

		public static Log Log;
		public static SendingResults SendingResults;
		public static DBConnectionsManager DbCnsManager;
		public static Registration Registration;		

		public static SimpleSource SimpleSource = new SimpleSource();

		public static string cnstring;
		public static string cnstringLog;
		/// <summary>
		/// Filled in by string.Format with a file path, so FileNames.Log gives this provider with
		/// Data Source set to that .mdb path.
		/// </summary>
		public static string cnstringTemplate = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";

        public static OleDbConnection cn;
        public static OleDbConnection cnLog;

		public static WaitDlg waitDlg;

		public static SettingsDlg settingsDlg = new SettingsDlg();
		public static MainForm MainForm;
        public static MainErrorDlg MainErrorDlg;
		public static ApplicationUpdateData ApplicationUpdateData;
		public static Thread MainThread;
		public static ZendaDor.SMTP.DirectMailer DirectMailer;

		public static DomainRules DomainRules;
        public static bool NewList = true;

        private static string OfficeKeyID = "4572-31";
		private static string KeyID = "4572-21";
        /// <summary>
        /// The static field keeps the owned mutex referenced while the program runs.
        /// </summary>
        private static System.Threading.Mutex mutex = null;

		public static bool Register()
		{
			RegistrationDlg dlg = new RegistrationDlg();
			dlg.Open(Registration);
			dlg.Close();
			
			// Always returns true, whatever the user did in the dialog.
			return true;
		}

		[STAThread]
		static void Main()
		{
			MainErrorDlg = new MainErrorDlg();
			MainErrorDlg.handlerSendWebBugReport += new AppCommon.Exceptions.delegateSendWebBugReport(Common.WebReports.SendWebBugReport);

			// Registered before startup, so exceptions on UI threads or escaping elsewhere reach
			// ExMgr.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ExMgr.OnThreadException);
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExMgr.OnUnhandledException);
            
			try 
			{
				Thread.CurrentThread.Name = "Main";
				MainThread = Thread.CurrentThread;

				// check the mutex
				bool ret;
				mutex = new System.Threading.Mutex(true, "FEV", out ret);
                                // ret is false when the mutex already exists elsewhere; returning
                                // here also skips Stop, which sits outside the try.
                                if (!ret) 
				{
					MessageBox.Show("Application is already running!", Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				waitDlg = new WaitDlg();
				waitDlg.Show();
				// Lets the wait dialog paint before Start blocks this thread.
				Application.DoEvents();

				Registration = new Common.Registration("1", "verifier", HKEY);
				Start();

				MainForm = new MainForm();
				StaticCommon.MainForm = MainForm;				

				Application.Run(MainForm);

			} 
			catch(System.Exception e)
			{
				// The exception is shown and swallowed, so Stop below still runs.
				MainErrorDlg.Open(e);
			}

			Stop();
		}

		public static void Start()
		{
			// Load settings
			Settings = Settings.Load(FileNames.Settings);
			DomainRules = DomainRules.Deserialize(FileNames.DomainRules);

			// Jet compacts only closed databases, so maintenance runs before they are opened.
			DatabaseHelper.CheckDatabase();
			// DatabaseMaintenance reads Settings.LastCompact, so settings load first, and
			// CheckDatabase runs before it so a first-run database exists to compact.
			DatabaseHelper.DatabaseMaintenance();
			cnstring = string.Format(cnstringTemplate, FileNames.Database);
			cn = new OleDbConnection(cnstring);
			cn.Open();
			// UpgradeDatabase uses AppState.cn, so it must follow cn.Open.
			DatabaseHelper.UpgradeDatabase();

			cnstringLog = string.Format(cnstringTemplate, FileNames.Log);
			
			// Open db
			cnLog = new OleDbConnection(cnstringLog);
			cnLog.Open();
			Log = new Common.Log(cnstringLog, "Log");
			DbCnsManager = new Common.DBConnectionsManager();
			
			Databases = Common.Databases.Deserialize(FileNames.Databases);
			TextSources = Common.TextSources.Deserialize(FileNames.TextSources);
			DBSources = Common.DBSources.Deserialize(FileNames.DataSources);
			DBSources.Open();

			ApplicationUpdateData = new ApplicationUpdateData(
				"http://www.verifier.example/upgrade/emailverifier/", 
				"fev.xml");

			SendingResults = new SendingResults();

			// dnsResolver
			DnsResolver = new ZendaDor.DNS.DnsResolver();
			// When DnsFromTcpIp is off, the resolver gets the primary and then the secondary
			// server from settings; otherwise DnsServers is left unchanged.
			if (!AppState.Settings.SMTPSettings.DnsFromTcpIp)
			{
				ZendaDor.DNS.DnsResolver.DnsServers = new string[] 
					{ 
						AppState.Settings.SMTPSettings.PrimaryDNS, 
						AppState.Settings.SMTPSettings.SecondaryDNS 
					};
			}

			// DirectMailer
			DirectMailer = new ZendaDor.SMTP.DirectMailer();
			DirectMailer.Start();

			Conveyer = new Conveyer();

			StaticCommon.SendingResults = SendingResults;
			StaticCommon.Databases = Databases;
		}

		public static void Stop()
		{
			try
			{
				// The null checks cover a Start that threw before these objects were created.
				if (Settings != null) Settings.Save();
				if (DirectMailer != null) DirectMailer.Stop();
			} 
			catch(Exception e)
			{
				// Failures while shutting down are alerted, not rethrown.
				ExMgr.Alert(e);
			}
		}

	}
}
