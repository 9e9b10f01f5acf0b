/*
 * BottomNavigationService: the main bar and the "more" list, and the selection across both.
 */
using System.Collections.Generic;
using System.Linq;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Services;
using Xunit;

namespace SybeDor.Tests.Android
{
    public class BottomNavigationServiceTests
    {
        /// <summary>
        /// Builds items with ids 1 to count and titles "Item n".
        /// </summary>
        private static List<BottomMenuItem> Items(int count) =>
            Enumerable.Range(1, count).Select(i => new BottomMenuItem("Item " + i, i, 0, 0, null)).ToList();

        /// <summary>
        /// Five items fill the bar. With seven, the bar keeps items 1 to 4 plus the More item (id
        /// 99), and items 5 to 7 go to the more list.
        /// </summary>
        [Theory]
        [InlineData(5, new[] { 1, 2, 3, 4, 5 }, new int[0])]
        [InlineData(7, new[] { 1, 2, 3, 4, 99 }, new[] { 5, 6, 7 })]
        public void MainBarHoldsFiveAtMostAndTheRestGoToMore(int count, int[] main, int[] more)
        {
            var service = BottomNavigationService.Initialize(Items(count), new BottomMenuItem("More", 99, 0, 0, null));

            Assert.Equal(main, service.MainNavigationItems.Select(x => x.ItemId));
            Assert.Equal(more, service.MoreNavigationItems.Select(x => x.ItemId));
        }

        [Fact]
        public void SelectItemAndGetMenuItemReachBothLists()
        {
            var service = BottomNavigationService.Initialize(Items(7), new BottomMenuItem("More", 99, 0, 0, null));

            // Item 6 lives in the more list, yet selecting it marks it and no other item in either
            // list.
            service.SelectItem(6);
            Assert.Equal("Item 6", service.GetMenuItem(6).Title);
            Assert.Equal(new[] { 6 }, service.MainNavigationItems.Concat(service.MoreNavigationItems).Where(x => x.IsSelected).Select(x => x.ItemId).Distinct());

            service.SelectItem(2);
            Assert.True(service.GetMenuItem(2).IsSelected);
            Assert.False(service.GetMenuItem(6).IsSelected);
            // An id in neither list gives null.
            Assert.Null(service.GetMenuItem(42));
        }
    }
}
