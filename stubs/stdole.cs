// Stand-in for the COM font type of the stdole package, whose StdFont needs COM (ole32.dll) and
// can't be made under Mono: a plain font description, its size in points.
namespace stdole
{
	public interface IFont
	{
		string Name { get; set; }
		decimal Size { get; set; }
		bool Bold { get; set; }
		bool Italic { get; set; }
		bool Underline { get; set; }
		bool Strikethrough { get; set; }
		short Charset { get; set; }
	}

	public class StdFont : IFont
	{
		public string Name { get; set; }
		public decimal Size { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikethrough { get; set; }
		public short Charset { get; set; }
	}
}
