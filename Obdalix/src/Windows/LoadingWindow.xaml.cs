using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenlaNia.ResponseObjects;

namespace Obdalix.Windows
{
    /// <summary>
    /// Interaction logic for LoadingWindow.xaml
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public delegate void UpdateLoadingRender(String aMessage);

        private MainWindow myMainWindow;
        public System.ComponentModel.BackgroundWorker myWorker { get; set; }

        private int myPercentPerStep { get; set; }
        private int myCurrentPercentage { get; set; }

        private System.Windows.Window myWindowToOpen;
        private System.Windows.Window myWindowToClose;
        public LoadingWindow()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Topmost = true;
        }

        public void InitializeLoading(double aNumberOfCalculations, Window aWindowToOpen, Window aWindowToClose)
        {
            progressBar.Value = 0;
            myCurrentPercentage = 0;
            // Integer 100 divided by the double count gives a fractional share, which is rounded
            // up so that exactly aNumberOfCalculations calls to AddProgressStep reach 100. For
            // example, 10 gives 10 per call, and 3 gives 33.33, rounded to 34, so the third call
            // reaches 102.
            myPercentPerStep = (int)Math.Ceiling(100 / aNumberOfCalculations);
            myWindowToOpen = aWindowToOpen;
            myWindowToClose = aWindowToClose;
            this.Show();
        }
        public void StartLoad()
        {
            if (!myWorker.IsBusy)
            {
                myWorker.RunWorkerAsync();
            }
        }

        public void StartLoad_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }

        private void StartLoad_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            myWorker.CancelAsync();
        }

        private void StartLoad_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Hide();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // MainWindow is built only after this window has rendered, so the progress bar is on
            // screen while MainWindow.Initialize runs. On a change of company the window handed
            // to InitializeLoading is initialized again instead.
            myMainWindow = myWindowToOpen as MainWindow ?? new MainWindow();
            myMainWindow.Initialize();
        }
        public void AddProgressStep()
        {
            // Progress is queued to the dispatcher at Background priority, so it can be called
            // from any thread. It runs after pending rendering work, which lets the bar repaint
            // between steps.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new System.Action(() =>
            {
                progressBar.Value += this.myPercentPerStep;
                // Reaching 100 or more is the signal that loading is finished. The bar is reset
                // and the windows are switched here, so any AddProgressStep call after that starts a
                // new count from zero.
                if (progressBar.Value >= 100)
                {
                    progressBar.Value = 0;
                    myWindowToClose.Close();
                    myMainWindow.Show();
                    this.Hide();
                }
            }));
        }

        public async void StartLoad(Window aWindowToOpen, Window aWindowToClose)
        {
            this.Show();

            // Progress<int> captures the UI context when it is created here, so Report calls from
            // the Task.Run loop update the bar on the UI thread.
            var progress = new Progress<int>(value => { progressBar.Value = value; });
            await Task.Run(() =>
            {
                // The bar is paced by timed sleeps rather than by real work. Early steps are slow,
                // the middle steps are quick, step 80 pauses for 800 ms, and the tail is fast.
                for (int i = 0; i < 100; i++)
                {
                    ((IProgress<int>)progress).Report(i);
                    Random random = new Random();
                    int sleepTime = 0;
                    if (i < 10)
                    {
                        sleepTime = random.Next(100, 150);
                    }
                    else
                    {
                        if (i >= 10 && i < 80)
                        {
                            sleepTime = random.Next(20, 30);
                        }
                        else if (i == 80)
                        {
                            sleepTime = 800;
                        }
                        else
                            sleepTime = random.Next(10, 15);
                    }
                    System.Threading.Thread.Sleep(sleepTime);
                }
            });
            // This runs after the await, back on the UI thread, so closing and showing windows is
            // allowed here.
            progressBar.Value = 0;
            aWindowToClose.Close();
            aWindowToOpen.Show();
            this.Close();
        }

        private void LoadingRenderThread()
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("LOADED");
        }
    }
}
