using System;
using System.Text;
using Lorsafen.Oracle.Entity.Common.Entity;
using Xunit;

namespace Backend.Tests
{
    public class SqlWriterTests
    {
        [Fact]
        public void TabsGoOutBeforeTheFirstTextAfterALineBreak()
        {
            StringBuilder builder = new StringBuilder();
            SqlWriter writer = new SqlWriter(builder);

            writer.Write("SELECT");
            writer.Indent = 2;
            writer.Write(Environment.NewLine);
            writer.WriteLine();
            writer.Write("x");
            writer.Write(" FROM t" + Environment.NewLine);
            writer.Write("y");

            Assert.Equal("SELECT" + Environment.NewLine + Environment.NewLine + "\t\tx FROM t" + Environment.NewLine + "y", builder.ToString());
        }
    }
}
