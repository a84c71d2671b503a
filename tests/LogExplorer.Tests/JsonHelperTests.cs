/*
 * Checks JsonHelper against one log line that holds a nested object, an array and a plain string.
 * It covers two things: key-path lookup through GetAttribute, and the numbered tree that
 * GetTreeNodeEntity builds, where ids follow document order and each node records its parent's id.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Tests
{
    using System.Linq;
    using Microsoft.Commerce.Tools.LogExplorer.Helper;
    using Xunit;

    public class JsonHelperTests
    {
        const string Line = "{\"Header\":{\"Timestamp\":\"2026-08-01T10:00:00.123Z\",\"Level\":2},\"Tags\":[\"a\",\"2026-08-02T08:30:00Z\"],\"Message\":\"Order failed\"}";

        [Fact]
        public void GetAttribute_WalksNestedKeys()
        {
            JsonHelper json = new JsonHelper(Line);

            Assert.Equal("Order failed", json.GetAttribute("Message"));
            // The numeric Level comes back as its text, "2".
            Assert.Equal("2", json.GetAttribute("Header", "Level"));
            Assert.Null(json.GetAttribute("Header", "Missing"));
            // A second key applied to an array gives back the array's own text rather than null.
            Assert.StartsWith("[", json.GetAttribute("Tags", "a"));
        }

        [Fact]
        public void GetTreeNodeEntity_NumbersNodesInDocumentOrder()
        {
            JsonHelper json = new JsonHelper(Line);

            TreeNodeEntity root = json.GetTreeNodeEntity().Single();

            Assert.Equal(0, root.Id);
            Assert.Equal("JSON", root.Value);
            TreeNodeEntity header = root.Children[0];
            Assert.Equal(new[] { "Header", "Tags", "Message" }, root.Children.Select(c => c.Value));
            // Header is the first node after the root, so it gets id 1 with parent 0.
            Assert.Equal(new[] { 1, 0 }, new[] { header.Id, header.ParentId });
            // Id 2 is the node between Header and its properties, so Timestamp sits two levels
            // down, with id 3 and parent 2.
            TreeNodeEntity timestamp = header.Children[0].Children[0];
            Assert.Equal(new[] { 3, 2 }, new[] { timestamp.Id, timestamp.ParentId });
            Assert.Equal("Timestamp", timestamp.Value);
            // The value keeps its original text exactly, not a reformatted date.
            Assert.Equal("2026-08-01T10:00:00.123Z", timestamp.Children[0].Value);
            Assert.Equal("2026-08-02T08:30:00Z", root.Children[1].Children[0].Children[1].Value);
            Assert.Equal("Order failed", root.Children[2].Children[0].Value);
            // A second call numbers from 0 again, so Header is 1 once more.
            Assert.Equal(1, json.GetTreeNodeEntity().Single().Children[0].Id);
        }
    }
}
