/*
 * Checks the schedule reader from a fresh add-in container. A full schedule gives its project
 * fields and its fans in file order. A document rooted at something other than Project is rejected
 * with MivatraScheduleReaderException.
 */
using System.Xml.Linq;
using System.Linq;
using Autofac;
using Mivatra.Data;
using Xunit;

namespace Tests
{
    public class ScheduleReaderTests
    {
        [Fact]
        public void ReadsProjectDetailsAndFansInFileOrder()
        {
            using (var scope = TestFiles.NewApp().BeginLifetimeScope())
            {
                var schedule = scope.Resolve<IMivatraScheduleReader>().Read(XDocument.Load(TestFiles.Schedule()));

                Assert.Equal("Harbour Tower", schedule.ProjectName);
                Assert.Equal("Q-1001", schedule.QuoteNumber);
                // Item4 has no Code, yet it is kept in place with a null catalogue number.
                Assert.Equal(new[] { "AX500-2", "CX300", "AX500-3", null }, schedule.Fans.Select(x => x.CatalogueNo));
                Assert.Equal(("F-1", "Car park"), (schedule.Fans[0].Designation, schedule.Fans[0].Location));
            }
        }

        [Fact]
        public void FileWithoutProjectElementIsRejected()
        {
            using (var scope = TestFiles.NewApp().BeginLifetimeScope())
                Assert.Throws<MivatraScheduleReaderException>(() => scope.Resolve<IMivatraScheduleReader>().Read(XDocument.Parse("<Schedule />")));
        }
    }
}
