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
                Assert.Equal(new[] { "F-1", "F-2" }, schedule.Fans.Select(x => x.Designation));
                Assert.Equal("AX500-2", schedule.Fans[0].CatalogueNo);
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
