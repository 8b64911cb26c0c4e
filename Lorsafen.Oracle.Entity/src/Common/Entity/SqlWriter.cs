/*
 * Accumulates generated SQL text in a caller-supplied StringBuilder with invariant culture,
 * prefixing the first text of each new line with Indent tab characters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Lorsafen.Oracle.Entity.Common.Entity
{
    internal class SqlWriter : StringWriter
    {
        private int _indent;
        private bool _atLineStart;

        public SqlWriter(StringBuilder builder)
            : base(builder, CultureInfo.InvariantCulture)
        {
            // Starting at -1 means no tabs until a caller raises Indent, because only values above
            // zero produce tabs.
            _indent = -1;
            _atLineStart = true;
        }

        internal int Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        public override void Write(string value)
        {
            // Only a string exactly equal to Environment.NewLine counts as a line break; text with
            // embedded newlines is written as-is, and the next piece is not indented.
            if (Environment.NewLine == value)
            {
                base.WriteLine();
                _atLineStart = true;
            }
            else
            {
                if (_atLineStart)
                {
                    if (_indent > 0)
                    {
                        base.Write(new String('\t', _indent));
                    }
                    _atLineStart = false;
                }
                base.Write(value);
            }
        }

        public override void WriteLine()
        {
            base.WriteLine();
            _atLineStart = true;
        }
    }
}
