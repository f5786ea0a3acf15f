/*
 * Holds one achievement row: id, display text, check kind with its parameter, and per-platform
 * social ids.
 */
namespace PelroNia.Rockcrash.Proto.Social
{
	public class AchievementData
	{
		public int Id { get; set; }

		public string Title { get; set; }

		public string Description { get; set; }

		public CheckType CheckType { get; set; }

		public string CheckData { get; set; }

		public string AppleId { get; set; }

		public string AndroidId { get; set; }
	}
}
