/*
 * StorageService over the secure storage stand-in: the selected municipalities list is read from
 * its JSON.
 */
using SybeDor.Core.Service.StorageService;
using Xunit;

namespace SybeDor.Tests.Core
{
    [Collection(DeviceStorage.Collection)]
    public class StorageServiceTests
    {
        private readonly StorageService _storage = new StorageService();

        [Fact]
        public void SelectedMunicipalitiesComeFromTheStoredList()
        {
            var key = AppData.Globals.BravitixAppSelectedMunicipalitiesList;
            // With the key removed, the result is an empty list, not null.
            _storage.RemoveStorageValue(key);
            Assert.Empty(_storage.GetSelectedMunicipalities());

            // The second entry has no UnreadMessagesCount, so only the first entry's count is
            // checked.
            _storage.SetStorageValue(key, "[{\"Name\":\"Oslo\",\"Number\":\"0301\",\"UnreadMessagesCount\":2},{\"Name\":\"Bergen\",\"Number\":\"4601\"}]");
            var municipalities = _storage.GetSelectedMunicipalities();
            Assert.Equal(2, municipalities.Count);
            Assert.Equal(("Oslo", "0301", 2), (municipalities[0].Name, municipalities[0].Number, municipalities[0].UnreadMessagesCount));
            Assert.Equal("Bergen", municipalities[1].Name);

            // A stored JSON null also gives an empty list.
            _storage.SetStorageValue(key, "null");
            Assert.Empty(_storage.GetSelectedMunicipalities());
        }
    }
}
