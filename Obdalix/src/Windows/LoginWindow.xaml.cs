/*
 * Runs the WPF login screen. On construction it builds the UI, asks the server for the latest
 * version, loads saved account files from disk to prefill the fields, and then lets the user log
 * in. The version check sets IsLoginDisabled, which starts true and is then set from the server's
 * answer. A login sends the credentials on a background task and merges two company lists into
 * CurrentSession. It then opens the company selection window, saves the account file and closes
 * itself. Notifications share one panel whose fade-in, hold and fade-out are chained through
 * animation Completed events, and closing the window shuts down the application unless a login
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Obdalix.Models;
using Obdalix.Utilities;

using RenlaNia;
using Obdalix.Utilities.API;
using System.Threading.Tasks;
using RenlaNia.ResponseObjects;
using Obdalix.Windows.SelectCompany;

namespace Obdalix.Windows
{
    public partial class LoginWindow : Window
    {
        private object _progressThread = null;

        /// <summary>
        /// Accounts read from the *.bin files in the account folder. The first entry prefills the
        /// fields, and FindAccount and the username handlers search it for suggestions and saved
        /// passwords.
        /// </summary>
        private List<Account> myFileData { get; set; } = new List<Account>();
        /// <summary>
        /// Set by Notification so that NotificationStay and NotificationFadeOut, which run later as
        /// animation callbacks, act on the same panel. It is null until the first notification,
        /// which NotificationFadeOut checks.
        /// </summary>
        public DockPanel myCurrentNotificationDockPanel { get; set; }
        /// <summary>
        /// Paired with the panel above; NotificationFadeOut resets its margin when the notification
        /// fades.
        /// </summary>
        public Grid myCurrentNotificationGrid { get; set; }

        /// <summary>
        /// Set while a login request is in flight so that a second Enter or click cannot start a
        /// parallel login; CallLoginMethod clears it once the response arrives.
        /// </summary>
        public bool IsLoggingIn { get; set; }
        /// <summary>
        /// Checked by Login, which does nothing while it is true. It is true from Initialize until
        /// the version check runs, and stays true when the server reports the running version as no
        /// longer valid.
        /// </summary>
        public bool IsLoginDisabled { get; set; }
        /// <summary>
        /// Remembered so that the update controls can be shown again after a failed login has
        /// hidden them.
        /// </summary>
        public bool IsUpdateAvailable { get; set; }

        /// <summary>
        /// Initialize login window
        /// </summary>
        public LoginWindow()
        {
            // Initialize is async void, so the constructor returns after its synchronous part and
            // the version check finishes later on the UI thread.
            Initialize();
            this.Closing += OnWindowClosing;
        }

        /// <summary>
        /// Puts the login button back into its enabled state and hides the version loader image.
        /// </summary>
        private void PrepareOfflineMode()
        {
            Login_Button.Content = "Logga in";
            Login_Button.IsEnabled = true;
            IsLoginDisabled = false;

            VersionLoader_Image.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns true only when a version response with status 200 arrived and was processed. Any
        /// exception, including the one thrown for a bad response, shows the exit controls and an
        /// error notification and returns false. The load indicator is hidden in both cases.
        /// </summary>
        private async Task<bool> CheckPBConnection()
        {
            Login_Button.Content = "Kontaktar DorleNor";
            Load_Controls.Visibility = Visibility.Visible;

            bool connected = false;

            try
            {
                // försök att kontakta
                Login_Button.Content = "Logga in";
                Login_Button.IsEnabled = true;
                // This value stays in place if the request fails; on success it is replaced by the
                // server's validity flag below.
                IsLoginDisabled = false;

                // hämta namn och version
                APIResponse<VersionResponse> result = await RenlaNia.Methods
                                                                     .Utilities
                                                                     .DoGetByIdAsync<VersionResponse>(RenlaNia.App.CheckLatestVersion,
                                                                                            GetSystemVersion());


                // A missing response or any status other than 200 is turned into an exception, so
                // the catch block treats it like an unreachable server.
                if (result == null || (result == null && result.Data == null) ||
                    (result != null && result.Status != 200))
                {
                    // något gick fel
                    throw new Exception("Ingen version tillgänglig eller api svarar med felkod");
                }


                if (result.Data.Version != (string)VersionNumber.Content)
                {
                    // en uppdatering finns!
                    UpdateAvailable(result.Data.Version, result.Data.ForceUpdate);
                    IsUpdateAvailable = true;
                }


                connected = true;
                // Login is allowed only when the server says the running version is still valid.
                // This assignment replaces any value set earlier in the method.
                IsLoginDisabled = !result.Data.IsCurrentVersionValid;

                Login_Controls.Visibility = Visibility.Visible;

                if (IsLoginDisabled)
                {
                    // Passing IsUpdateAvailable keeps the update button visible next to the exit
                    // controls when a newer version exists.
                    LoginDisabled("Versionen tillåter inte längre inloggning", IsUpdateAvailable);
                }
            }
            catch (Exception)
            {
                Exit_Controls.Visibility = Visibility.Visible;
                Notify(new List<string>() { "Det gick inte att kontakta DorleNor." }, NotificationStatus.ERROR);
            }
            finally
            {
                Load_Controls.Visibility = Visibility.Hidden;
            }

            return connected;
        }

        /// <summary>
        /// Shows the update controls, with a red image for a forced update and the normal image
        /// otherwise. A forced update also disables the login button and the flag, and raises the
        /// notification from WARNING to ERROR with a stronger message.
        /// </summary>
        private void UpdateAvailable(string version, bool forcedUpdate = false)
        {
            Update_Controls.Visibility = Visibility.Visible;

            if (forcedUpdate)
            {
                Update_Red_Image.Visibility = Visibility.Visible;
            }
            else
            {
                Update_Image.Visibility = Visibility.Visible;
            }

            string notificationMessage = "En uppdatering finns tillgänglig";
            NotificationStatus status = NotificationStatus.WARNING;

            Update_Button.Content = "Uppdatera till version " + version;

            if (forcedUpdate)
            {
                Login_Button.IsEnabled = false;
                IsLoginDisabled = true;
                notificationMessage = "Ni måste uppdatera till den senaste version för att logga in";
                status = NotificationStatus.ERROR;
            }

            Notify(new List<string>() { notificationMessage }, status);
        }

        /// <summary>
        /// Replaces the login controls with the exit controls, puts the message on Exit_Label and
        /// repeats it as an error notification. The update controls are shown only when
        /// IsUpdatePossible is true.
        /// </summary>
        private void LoginDisabled(string message, bool IsUpdatePossible = false)
        {
            Login_Controls.Visibility = Visibility.Hidden;

            if (IsUpdatePossible)
            {
                Update_Controls.Visibility = Visibility.Visible;
            }

            Exit_Controls.Visibility = Visibility.Visible;
            Exit_Label.Content = message;
            NotificationStatus status = NotificationStatus.ERROR;
            Notify(new List<string>() { message }, status);
        }

        /// <summary>
        /// Initialize login window with logout flag
        /// </summary>
        /// <param name="aLogoutFlag">True if it is a relogin after a logout</param>
        public LoginWindow(bool aLogoutFlag)
        {
            // The flag only stops Initialize from moving focus to the login button after a
            // relogin.
            Initialize(aLogoutFlag);
            Closing += OnWindowClosing;

            // The synchronous part of Initialize has already stored the file version in the
            // session, so this normally finds it set; reading the file again is the fallback.
            string sysVersion = CurrentSession.CurrentSystemVersion;
            if (string.IsNullOrEmpty(sysVersion))
            {
                sysVersion = GetSystemVersion();
            }
            VersionNumber.Content = sysVersion;
        }

        /// <summary>
        /// Reads the file version resource of the executing assembly's file. As a side effect it
        /// stores that version in CurrentSession.CurrentSystemVersion, which the relogin
        /// constructor reads.
        /// </summary>
        private string GetSystemVersion()
        {
            FileVersionInfo updatedVersion =
                            FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            CurrentSession.CurrentSystemVersion = updatedVersion.FileVersion;
            return updatedVersion.FileVersion;

        }

        /// <summary>
        /// Closing the login window ends the application. CallLoginMethod detaches this handler
        /// before closing after a successful login, so the company window stays open.
        /// </summary>
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Initialize the login window
        /// </summary>
        private async void Initialize(bool aLogoutFlag = false)
        {
            // Must run first, because every named control used below is created from the XAML
            // here.
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            VersionNumber.Content = GetSystemVersion();

            CurrentSession.myLoadingWindow = new LoadingWindow();


            // The labels act as placeholders over the input fields. A field that already has text
            // hides its placeholder; an empty field gets focus, and the username box is focused
            // last.
            if (Password_Textbox.Password != "")
            {
                Password_Label.Visibility = Visibility.Hidden;
            }
            else
            {
                Password_Textbox.Focus();
            }

            if (Username_TextBox.Text != "")
            {
                Username_Label.Visibility = Visibility.Hidden;
                Username_AutoFill_Label.Visibility = Visibility.Hidden;
            }
            else
            {
                Username_TextBox.Focus();
            }

            // Keeps Login from doing anything while the version request is awaited.
            IsLoginDisabled = true;
            APIHandler.Connect(false);

            // The await resumes on the UI thread, so the control changes that follow are made from
            // the dispatcher thread.
            await CheckPBConnection();

            // Starts from an empty list so that the account files are only loaded once, after the
            // version check.
            myFileData = new List<Account>();
            if (!IsLoginDisabled)
                Username_TextBox.Focus();

            // InitializeSettingsFiles returns true only when a saved account with a stored
            // password was prefilled. The button then gets focus so Enter logs in directly, except
            // after a logout.
            if ((InitializeSettingsFiles() && !aLogoutFlag))
                Login_Button.Focus();
        }

        private bool InitializeSettingsFiles()
        {
            // The account folder lies under the application base directory. CreateDirectory does
            // nothing when the folder already exists.
            CurrentSession.myCurrentAccountFilePath =
                AppDomain.CurrentDomain.BaseDirectory;

            CurrentSession.myCurrentAccountFilePath +=
                Path.Combine("data", "accounts");

            Directory.CreateDirectory(CurrentSession.myCurrentAccountFilePath);

            // Leta igenom mapparna efter .bin filer, DeserializeAccount varje fil som hittas
            foreach (string fileName in Directory
                .EnumerateFiles(CurrentSession.myCurrentAccountFilePath, "*.bin"))
            {
                // Every .bin file is deserialized and added. The enumeration order decides which
                // account counts as first and is prefilled.
                myFileData.Add(CurrentSession.DeserializeAccountInfo(fileName));
            }


            // ifall vi hittar inloggnings uppgifter från en senast inloggad användare, autofyll
            if (myFileData.Count > 0)
            {
                Username_TextBox.Text = myFileData[0].myUsername;
                Password_Textbox.Password = myFileData[0].myPassword;
                // The checkbox reflects the saved setting, so the next save keeps or drops the
                // password the same way unless the user changes it.
                SavePassword_CheckBox.IsChecked = myFileData[0].mySettings.mySavePasswordFlag;

                // Om sparade lösenord saknas, gå till lösenordsruta
                if (string.IsNullOrEmpty(Password_Textbox.Password))
                {
                    Password_Textbox.Focus();
                    // False tells Initialize not to move focus away from the password box that was
                    // just focused.
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the username of the first saved account whose name starts with the search text,
        /// or an empty string when none does. StartsWith is case-sensitive, so "an" matches "anna"
        /// but not "Anna".
        /// </summary>
        private string FindAccount(string aSearchString)
        {
            foreach (Account a in myFileData)
            {
                if (a.myUsername.StartsWith(aSearchString))
                {
                    return a.myUsername;
                }
            }
            return "";
        }

        /// <summary>
        /// Send login request to dorlenor
        /// </summary>
        public async void Login()
        {
            // Ignored while a request is running or while login is disabled by the version check.
            if (!IsLoggingIn && !IsLoginDisabled)
            {

                Login_Controls.Visibility = Visibility.Hidden;
                Update_Controls.Visibility = Visibility.Hidden;

                // Hides any earlier notification before the new attempt; the handler ignores its
                // sender and arguments, so nulls are passed.
                NotificationFadeOut(null, null);

                IsLoggingIn = true;
                CurrentSession.myCurrentUserEmail = Username_TextBox.Text;

                // Kept in the session; DoLogin builds its own request from the same two values.
                CurrentSession.myLoginRequest = new RenlaNia.RequestObjects.LoginRequest
                {
                    Email = Username_TextBox.Text,
                    Password = Password_Textbox.Password
                };

                // The blocker rectangle covers the form while the request runs.
                Loader_Image.Visibility = Visibility.Visible;
                Blocker_Rectangle.Visibility = Visibility.Visible;


                // Login itself is async void, so the click and key handlers return at once while
                // this continues.
                await CallLoginMethod(Username_TextBox.Text, Password_Textbox.Password);
            }
        }


        /// <summary>
        /// Handles the login result. Failures show the error and restore the login controls, and
        /// the update controls too when an update exists. Success stores the companies, opens the
        /// selection window, saves the account file and closes this window.
        /// </summary>
        private async Task CallLoginMethod(string anEmail, string aPassword)
        {
            APIResponse<List<CompanyResponse>> loginResponse = await DoLogin(anEmail, aPassword);

            Loader_Image.Visibility = Visibility.Hidden;
            Blocker_Rectangle.Visibility = Visibility.Hidden;
            IsLoggingIn = false;

            // Only responses with status 400 or higher that carry at least one error are treated
            // as failures. For example, a 401 with one error shows that error's text, and a 404 is
            // replaced with the connection message.
            if (loginResponse.Status >= 400 && loginResponse.Errors.Count > 0)
            {
                List<string> errorMessage = new List<string>();
                string message = loginResponse.Errors[0].Message;
                if (loginResponse.Status == 404)
                    message = "Kunde ej ansluta. Se över internetanslutning.";
                errorMessage.Add(message);
                // Uses the same color as the ERROR status in Notify.
                Notification(Notification_DockPanel, Color.FromArgb(255, 230, 46, 0), Notification_Label, errorMessage, Login_ContentGrid);
                Login_Controls.Visibility = Visibility.Visible;
                if (IsUpdateAvailable)
                {
                    Update_Controls.Visibility = Visibility.Visible;
                }
                return;
            }

            // Starts from an empty list so the session never keeps companies from an earlier login
            // when the response has no data.
            CurrentSession.myCompanies = new List<CompanyResponse>();
            if (loginResponse.Data != null)
                CurrentSession.myCompanies = loginResponse.Data;

            // The next window is shown before this one closes. The account file is written from
            // the current field values. The closing handler is removed so that Close does not shut
            // down the application.
            new SelectCompanyWindow().Show();
            EditAccountFile(Username_TextBox.Text, Password_Textbox.Password);
            Closing -= OnWindowClosing;
            Close();
        }

        /// <summary>
        /// Makes two blocking SelectCompany calls on a thread-pool thread, first with true and then
        /// with false, and returns the first response. Its status and errors are kept, and the
        /// second call's companies are appended to its list. For example, two companies from the
        /// first call and one from the second give three.
        /// </summary>
        private static Task<APIResponse<List<CompanyResponse>>> DoLogin(string anEmail, string aPassword)
        {
            return Task.Run(() =>
            {
                var loginRequest = new RenlaNia.RequestObjects.LoginRequest
                {
                    Email = anEmail,
                    Password = aPassword
                };

                APIResponse<List<CompanyResponse>> response = RenlaNia.Company.SelectCompany(loginRequest, true);

                APIResponse<List<CompanyResponse>> notActivatedResponse =
                    RenlaNia.Company.SelectCompany(loginRequest, false);

                // The second list is merged only when the first call returned a list and the
                // second call reported no errors.
                if (notActivatedResponse != null && response.Data != null)
                {
                    if (notActivatedResponse.Errors.Count == 0)
                    {
                        foreach (CompanyResponse company in notActivatedResponse.Data)
                        {
                            response.Data.Add(company);
                        }
                    }
                }


                return response;
            });
        }

        /// <summary>
        /// Editerar eller skapar en ny kontofil, och sedan spara inloggningsdata.
        /// </summary>
        private void EditAccountFile(string aUsername, string aPassword)
        {
            // The file name is the part before "@", then "@", then the domain up to its first dot,
            // then ".bin". An account therefore maps to the same file on every login.
            if (!string.IsNullOrEmpty(aUsername))
            {
                string[] userMail = aUsername.Split('@');
                string fileName = userMail[0] + "@" + userMail[1].Split('.')[0] + ".bin";
                string path = Path.Combine(CurrentSession.myCurrentAccountFilePath, fileName);
                // om kontofilen inte finns
                if (!File.Exists(path))
                {
                    Account newAccount = new Account();
                    newAccount.myUsername = aUsername;
                    newAccount.mySettings.mySavePasswordFlag = SavePassword_CheckBox.IsChecked.Value;
                    if (newAccount.mySettings.mySavePasswordFlag == true)
                    {
                        newAccount.myPassword = aPassword;
                    }
                    else
                    {
                        newAccount.myPassword = "";
                    }
                    if (!CurrentSession.SerializeAccountInfo(path, newAccount))
                    {
                        MessageBox.Show("Serialization Error!");
                    }
                }
                // om kontofilen finns
                else
                {
                    // For an existing file only the save-password setting and the password are
                    // replaced; the stored username is kept.
                    Account tempAccount = CurrentSession.DeserializeAccountInfo(path);

                    if (tempAccount != null)
                    {
                        tempAccount.mySettings.mySavePasswordFlag = SavePassword_CheckBox.IsChecked.Value;
                        if (tempAccount.mySettings.mySavePasswordFlag == true)
                        {
                            tempAccount.myPassword = aPassword;
                        }
                        else
                        {
                            tempAccount.myPassword = "";
                        }
                        CurrentSession.SerializeAccountInfo(path, tempAccount);
                    }
                }
            }
        }

        #region Private Events

        /// <summary>
        /// Hides the suggestion while the username box has focus and shows the password placeholder
        /// again if that field is empty.
        /// </summary>
        private void Username_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Username_AutoFill_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Password_Textbox.Password))
            {
                Password_Label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides its own placeholder, shows the username placeholders if that field is empty, and
        /// selects an existing password so that typing replaces it.
        /// </summary>
        private void Password_Textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            Password_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Username_TextBox.Text))
            {
                Username_Label.Visibility = Visibility.Visible;
                Username_AutoFill_Label.Visibility = Visibility.Visible;
            }

            if (!String.IsNullOrEmpty(Password_Textbox.Password))
            {
                Password_Textbox.SelectAll();
            }
        }

        /// <summary>
        /// Same placeholder handling as when the username box itself gets focus.
        /// </summary>
        private void Username_Label_GotFocus(object sender, RoutedEventArgs e)
        {
            Username_AutoFill_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Password_Textbox.Password))
            {
                Password_Label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same placeholder handling as when the password box itself gets focus.
        /// </summary>
        private void Password_Label_GotFocus(object sender, RoutedEventArgs e)
        {
            Password_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Username_TextBox.Text))
            {
                Username_Label.Visibility = Visibility.Visible;
                Username_AutoFill_Label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clicking the placeholder label moves focus into the field under it.
        /// </summary>
        private void Password_Label_Click(object sender, MouseButtonEventArgs e)
        {
            Password_Textbox.Focus();
            Password_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Username_TextBox.Text))
            {
                Username_Label.Visibility = Visibility.Visible;
                Username_AutoFill_Label.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Selects all existing text so that typing replaces the username.
        /// </summary>
        private void Username_Label_Click(object sender, MouseButtonEventArgs e)
        {
            Username_TextBox.Focus();
            Username_TextBox.SelectAll();
            Username_AutoFill_Label.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(Password_Textbox.Password))
            {
                Password_Label.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Hides the progress bar and the normal button, then runs the same Login as the normal
        /// button, including the server request.
        /// </summary>
        private void OfflineLogin_Button_Click(object sender, RoutedEventArgs e)
        {
            Loading_ProgressBar.Visibility = Visibility.Hidden;
            Login_Button.Visibility = Visibility.Hidden;
            Login();
        }


        private void Login_Button_Click(object sender, RoutedEventArgs e)
        {
            Login();
        }

        private void Exit_Button_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Keeps the autocomplete suggestion in Username_AutoFill_Label. A new search runs only
        /// when the current suggestion no longer starts with the typed text. For example, typing
        /// "a" suggests the first saved account starting with "a", and typing "an" keeps it if it
        /// also starts with "an". When the text equals the suggestion and that account saved its
        /// password, the password is filled in. An empty box clears the suggestion and shows the
        /// placeholder.
        /// </summary>
        private void Username_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            string autofillString = Username_AutoFill_Label.Content as string;
            // A label without content is treated as an empty suggestion, which makes the
            // StartsWith test below fail for any text and forces a new search.
            if (String.IsNullOrEmpty(autofillString))
                autofillString = "";

            if (!string.IsNullOrEmpty(textbox.Text))
            {
                Username_Label.Visibility = Visibility.Hidden;
                if (!autofillString.StartsWith(textbox.Text))
                {
                    string autoFillName = FindAccount(textbox.Text);
                    Username_AutoFill_Label.Content = autoFillName;
                }

                Username_AutoFill_Label.Visibility = Visibility.Visible;

                if (!string.IsNullOrEmpty((string)Username_AutoFill_Label.Content))
                {
                    if (textbox.Text == (string)Username_AutoFill_Label.Content)
                    {
                        foreach (Account a in myFileData)
                        {
                            if (a.myUsername == (string)Username_AutoFill_Label.Content &&
                                a.mySettings.mySavePasswordFlag)
                            {
                                Password_Textbox.Password = a.myPassword;
                                Password_Label.Visibility = Visibility.Hidden;
                                break;
                            }
                        }
                    }

                }
            }
            else
            {
                Username_AutoFill_Label.Content = "";
                Username_Label.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Leaving the box accepts a pending suggestion. Setting Text raises TextChanged while the
        /// suggestion is still in the label, so a saved password is filled in then; the label is
        /// cleared afterwards and the checkbox is set from the matching account.
        /// </summary>
        private void Username_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty((string)Username_AutoFill_Label.Content))
            {
                Username_TextBox.Text = (string)Username_AutoFill_Label.Content;
                Username_AutoFill_Label.Content = "";

                foreach (Account a in myFileData)
                {
                    if (Username_TextBox.Text == a.myUsername)
                    {
                        SavePassword_CheckBox.IsChecked = a.mySettings.mySavePasswordFlag;
                    }
                }
            }
        }

        /// <summary>
        /// Enter with both fields filled accepts any suggestion and logs in, and Enter with an
        /// empty password moves to the password box. The Right arrow accepts the suggestion and
        /// jumps to the password box.
        /// </summary>
        private void Username_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!string.IsNullOrEmpty(Username_TextBox.Text) &&
                   !string.IsNullOrEmpty(Password_Textbox.Password))
                {
                    if (!string.IsNullOrEmpty((string)Username_AutoFill_Label.Content))
                    {
                        Username_TextBox.Text = (string)Username_AutoFill_Label.Content;
                    }
                    Login();
                }
                else if (string.IsNullOrEmpty(Password_Textbox.Password))
                {
                    Password_Textbox.Focus();
                    return;
                }
            }
            else if (e.Key == Key.Right)
            {
                if (!string.IsNullOrEmpty((string)Username_AutoFill_Label.Content))
                {
                    Username_TextBox.Text = (string)Username_AutoFill_Label.Content;
                    Password_Textbox.Focus();
                }

            }
        }

        /// <summary>
        /// Enter logs in when both fields are filled, and otherwise moves to an empty username box.
        /// </summary>
        private void Password_Textbox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!string.IsNullOrEmpty(Username_TextBox.Text) &&
                   !string.IsNullOrEmpty(Password_Textbox.Password))
                {
                    Login();
                }
                else if (string.IsNullOrEmpty(Username_TextBox.Text))
                {
                    Username_TextBox.Focus();
                }
            }
        }


        #region Notification

        /// <summary>
        /// Notifikations meddelanden
        /// </summary>
        /// <param name="aNotificationArea"></param>
        /// <param name="aColor">Färgen på notifikationsboxen</param>
        /// <param name="aNotificationTextLabel">Texten som ska stå i notifikationsboxen</param>
        /// <param name="aGridToLower">Objektet som ligger under notifikationsboxen som ska trycka undan vid ett meddelande</param>
        private void Notification(DockPanel aNotificationArea, Color aColor,
                                         Label aNotificationTextLabel, List<string> aNotificationList,
                                         Grid aGridToLower)
        {
            // Stored so the chained animation callbacks act on the same panel and grid.
            myCurrentNotificationDockPanel = aNotificationArea;
            myCurrentNotificationGrid = aGridToLower;

            aNotificationTextLabel.Content = "";
            int notificationIndex = 0;
            // Joins the messages with newlines but adds none after the last, so ["a", "b"] gives
            // "a\nb".
            foreach (string message in aNotificationList)
            {
                aNotificationTextLabel.Content += message;
                notificationIndex++;
                if (notificationIndex < aNotificationList.Count())
                {
                    aNotificationTextLabel.Content += "\n";
                }
            }

            aNotificationArea.Background = new SolidColorBrush(aColor);
            aNotificationArea.Visibility = Visibility.Visible;

            // Fades to full opacity in 0.2 seconds. Its Completed event starts the 60-second hold,
            // whose Completed event starts the fade-out, so a notification stays for about 60.4
            // seconds.
            DoubleAnimation anim = new DoubleAnimation(1, TimeSpan.FromSeconds(0.2));
            anim.Completed += NotificationStay;
            aNotificationArea.BeginAnimation(UIElement.OpacityProperty, anim);
            aGridToLower.Margin = new Thickness(0, 0, 0, 0);
        }

        private void NotificationStay(object sender, System.EventArgs e)
        {
            // Animating from 1 to 1 only keeps the panel opaque for 60 seconds before the fade-out
            // starts.
            DoubleAnimation anim = new DoubleAnimation(1, TimeSpan.FromSeconds(60));
            anim.Completed += NotificationFadeOut;
            myCurrentNotificationDockPanel.BeginAnimation(DockPanel.OpacityProperty, anim);
        }

        private void NotificationFadeOut(object sender, System.EventArgs e)
        {
            // Login calls this before any notification may have been shown, when the panel is
            // still null.
            if (myCurrentNotificationDockPanel == null) return;
            // Fades to transparent in 0.2 seconds; the panel stays Visible at opacity 0.
            DoubleAnimation anim = new DoubleAnimation(0, TimeSpan.FromSeconds(0.2));
            myCurrentNotificationDockPanel.BeginAnimation(DockPanel.OpacityProperty, anim);
            myCurrentNotificationGrid.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Selects the notification color in Notify.
        /// </summary>
        private enum NotificationStatus
        {
            SUCCESS,
            WARNING,
            ERROR
        }

        private void Notify(List<String> messages, NotificationStatus aStatus)
        {
            // The ERROR color is also the default, so any status the switch does not list gets it.
            Color messageColor = Color.FromArgb(255, 230, 46, 0);

            switch (aStatus)
            {
                case NotificationStatus.SUCCESS:
                    messageColor = Color.FromArgb(255, 0, 139, 69);
                    break;
                case NotificationStatus.WARNING:
                    messageColor = Color.FromArgb(255, 254, 168, 88);
                    break;
                case NotificationStatus.ERROR:
                    messageColor = Color.FromArgb(255, 230, 46, 0);
                    break;
            }

            // All statuses use the same panel, label and grid as the login error notifications.
            Notification(Notification_DockPanel, messageColor, Notification_Label, messages, Login_ContentGrid);
        }

        #endregion

        /// <summary>
        /// UseShellExecute lets the system open the web address in the default browser; the
        /// application then shuts down so the new version can be installed.
        /// </summary>
        private void Update_Button_Click(object sender, RoutedEventArgs e)
        {
            // öppna nedladdningssidan i webbläsaren

            Process.Start(new ProcessStartInfo("https://www.ledger-download.example/program") { UseShellExecute = true });

            // stäng ner programmet
            Application.Current.Shutdown();
        }
        #endregion
    }
}
