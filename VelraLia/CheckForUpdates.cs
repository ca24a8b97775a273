using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.Revit.UI;

namespace VelraLia
{
    /// <summary>
    /// Sends the user to the download page of the latest add-in for their Revit version.
    /// </summary>
    public class CheckForUpdates : Window
    {
        public CheckForUpdates(string revitVersionNumber)
        {
            Title = "Check for Updates";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            var url = $"https://www.fansupplier.example/revit/downloads/{revitVersionNumber}/";
            var link = new Hyperlink(new Run($"Get the latest VelraLia add-in for Revit {revitVersionNumber}")) { NavigateUri = new Uri(url) };
            link.RequestNavigate += (s, e) =>
            {
                try
                {
                    Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Error", ex.Message);
                }
            };
            Content = new TextBlock(link) { Margin = new Thickness(16) };
        }
    }
}
