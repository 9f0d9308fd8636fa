/*
 * Formats a byte count with the largest fitting unit, truncating: 1536 gives "1KB" and 5,000,000
 * gives "4MB".
 */
namespace Norvotor
{
	public static class StringHelpers
	{
		public static string ToReadableSize (int bytes)
		{
			return bytes < 1024 
				? string.Format( "{0:#,0}B", bytes )
				: bytes < 1024 * 1024
					? string.Format( "{0:#,0}KB", (bytes / 1024) ) 
					: string.Format( "{0:#,0}MB", (bytes / (1024 * 1024)) );
		}
	}
}
