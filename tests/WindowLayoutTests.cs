/*
 * Checks that a window layout saved through one app instance is read back by a fresh instance
 * after LoadWindowLayouts. A GUID key keeps runs apart.
 */
using System;
using Autofac;
using Mivatra.Windows;
using Xunit;

namespace Tests
{
    public class WindowLayoutTests
    {
        [Fact]
        public void SavedLayoutsAreLoadedAgainAtTheNextStart()
        {
            var key = "Window-" + Guid.NewGuid();
            var saving = TestFiles.NewApp().BeginLifetimeScope().Resolve<IWindowLayoutInfoManager>();
            var layout = saving.GetLayoutInfo(key);
            layout.Left = 12.5;
            layout.Width = 800;
            layout.IsMaximized = true;
            // IsModified marks the layout for SaveChanges. After reloading it reads false, and the
            // never-set Top stays null.
            layout.IsModified = true;
            saving.SaveChanges();

            var manager = TestFiles.NewApp().BeginLifetimeScope().Resolve<IWindowLayoutInfoManager>();
            manager.LoadWindowLayouts();

            var loaded = manager.GetLayoutInfo(key);
            Assert.Equal((12.5, 800.0, true, false, (double?)null), (loaded.Left.Value, loaded.Width.Value, loaded.IsMaximized.Value, loaded.IsModified, loaded.Top));
        }
    }
}
