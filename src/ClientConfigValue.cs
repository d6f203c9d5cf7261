/*
 * A tree of configuration entries that renders itself either as a JavaScript object-literal
 * fragment or as a JSON member, with each entry carrying the culture it was built for. A leaf
 * holds a string value. An entry with children renders them recursively inside braces, separated
 * by commas. A root entry therefore yields only a key-value fragment, and the caller must wrap it
 * in its own braces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace AzureClientConfig
{
    public class ClientConfigValue
    {
        private List<ClientConfigValue> _children = new List<ClientConfigValue>();

        public ClientConfigValue(string key, string value, string culture, ClientConfigValue parent = null)
        {
            Key = key;
            Value = value;
            Culture = culture;
        }

        public string Key { get; }

        public string Value { get; set; }

        public string Culture { get; set; }

        public void AddChildren(IEnumerable<ClientConfigValue> children)
        {
            _children.AddRange(children);
        }

        public IEnumerable<ClientConfigValue> Children => _children;

        /// <summary>
        /// Unlike ToJsonString, the key is written bare and unescaped and the leaf is
        /// single-quoted, e.g. key "api" with value "x" gives api:'x'.
        /// </summary>
        public string ToJsString()
        {
            var s = new StringBuilder();

            s.Append($"{Key}:");

            if (_children.Count == 0)
            {
                // The leaf value is JavaScript-escaped, and every "{culture}" in it, in any letter
                // case, becomes the escaped culture, e.g. "/i18n/{Culture}.json" with "de" gives
                // "/i18n/de.json".
                s.Append($"'{HttpUtility.JavaScriptStringEncode(Value).Replace("{culture}", HttpUtility.JavaScriptStringEncode(Culture), StringComparison.OrdinalIgnoreCase)}'");
            }
            else
            {
                s.Append("{");

                // append stays false until the first child is written, so commas go only between
                // children, e.g. children a and b give {a:'1',b:'2'}.
                var append = false;
                foreach (var child in _children)
                {
                    if (append)
                    {
                        s.Append(",");
                    }
                    s.Append(child.ToJsString());
                    append = true;
                }

                s.Append("}");
            }

            return s.ToString();
        }

        /// <summary>
        /// Renders the same tree as standard JSON with escaped, double-quoted keys, e.g. key "api"
        /// with value "x" gives "api":"x", which is a member rather than a whole object.
        /// </summary>
        public string ToJsonString()
        {
            var s = new StringBuilder();

            s.Append($"\"{HttpUtility.JavaScriptStringEncode(Key)}\":");

            if (_children.Count == 0)
            {
                // The key, the value and the culture are escaped, so quotes and backslashes stay
                // valid JSON.
                s.Append($"\"{HttpUtility.JavaScriptStringEncode(Value).Replace("{culture}", HttpUtility.JavaScriptStringEncode(Culture), StringComparison.OrdinalIgnoreCase)}\"");
            }
            else
            {
                s.Append("{");

                var append = false;
                foreach (var child in _children)
                {
                    if (append)
                    {
                        s.Append(",");
                    }
                    s.Append(child.ToJsonString());
                    append = true;
                }

                s.Append("}");
            }

            return s.ToString();
        }
    }
}
