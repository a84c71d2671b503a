/*
 * Wraps one parsed JSON object and reads it in two ways: GetAttribute follows a chain of property
 * names down nested objects, and GetTreeNodeEntity turns the whole object into a TreeNodeEntity
 * tree for display. The count field numbers tree nodes across the recursion in GetChildren.
 * GetTreeNodeEntity resets count, so each tree is numbered from 1 under a root with Id 0.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;

    public class JsonHelper
    {
        private JObject obj;
        private int count = 0;

        public JsonHelper()
        {
        }

        public JsonHelper(string jsonString)
        {
            // JObject.Parse throws if the text is not a single JSON object, so a line that is not
            // JSON reaches the caller as an exception.
            this.obj = JObject.Parse(jsonString);
        }

        public string GetAttribute(params string[] paths)
        {
            string result = null;
            JObject jObj = new JObject(this.obj);

            // Each name goes one level deeper, and the result is the text of the last token
            // reached; for ("Header", "Timestamp") the first step finds the Header object and the
            // second finds its value. A missing name at any level gives null. Reaching a value or
            // an array stops the walk and returns that token's text, even if names remain.
            foreach (var p in paths)
            {
                var path = p.Trim();
                var token = jObj[path];
                if (token == null)
                {
                    result = null;
                    break;
                }
                else
                {
                    result = token.ToString();

                    if (token is JValue)
                    {
                        break;
                    }
                    else if (token is JObject)
                    {
                        jObj = token as JObject;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public List<TreeNodeEntity> GetTreeNodeEntity()
        {
            TreeNodeEntity root = new TreeNodeEntity();

            this.count = 0;
            root.Id = 0;
            root.Value = "JSON";
            root.Children.AddRange(GetChildren(obj, root.Id));

            return new List<TreeNodeEntity>() { root };
        }

        private List<TreeNodeEntity> GetChildren(JToken token, int pid)
        {
            List<TreeNodeEntity> itemList = new List<TreeNodeEntity>();
            var children = token.Children();

            if (children.Count() > 0)
            {
                foreach (var c in children)
                {
                    TreeNodeEntity node = new TreeNodeEntity();
                    // Pre-increment numbers nodes depth-first, so a parent always gets a smaller
                    // Id than its children.
                    node.Id = ++this.count;
                    node.ParentId = pid;

                    if (c is JValue)
                    {
                        if (c.Type == JTokenType.Date)
                        {
                            // Date values are shown as their ISO JSON text, rather than the parsed
                            // DateTime's culture formatting, whether their parent is a property or
                            // an array.
                            node.Value = c.ToString(Newtonsoft.Json.Formatting.None).Trim('"');
                        }
                        else
                        {
                            node.Value = c.ToString();
                        }
                    }
                    else
                    {
                        // Properties, nested objects and arrays become branch nodes labelled with
                        // the last dot-separated part of their Path. For example, a property
                        // "Level" holding 2 gives a node "Level" with a leaf "2".
                        node.Value = c.Path.Split('.').Reverse().First();
                        node.Children.AddRange(GetChildren(c, node.Id));
                    }

                    itemList.Add(node);
                }
            }

            return itemList;
        }
    }
}
