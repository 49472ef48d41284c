using System;
using System.Text;

// Working replacement for the maker's general library, written from its callers: a reusable
// text buffer, and buffers that write and read integers as comma-delimited text.
namespace Zenmevel.Universal
{
    public class ZenmevelCharacterBuffer
    {
        private readonly StringBuilder builder = new StringBuilder();

        public void Clear()
        {
            builder.Clear();
        }

        public void Add(string Text)
        {
            builder.Append(Text);
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }

    public class ZenmevelSerializationBuffer
    {
        private readonly StringBuilder builder = new StringBuilder();

        public void Add(int Value)
        {
            builder.Append(Value);
        }

        public void AddDelimiterAnd(int Value)
        {
            builder.Append(',').Append(Value);
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }

    public class ZenmevelDeserializationBuffer
    {
        private readonly string[] values;
        private int position;

        public ZenmevelDeserializationBuffer(string Text)
        {
            values = Text.Split(',');
        }

        public int ReadInt32()
        {
            return Convert.ToInt32(values[position++]);
        }
    }
}
