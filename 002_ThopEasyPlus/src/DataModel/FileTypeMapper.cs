using System;
using System.Linq;

namespace ThopEasyPlus.DataModel
{
	/// <summary>
	/// Maps a file extension to the FileType with the same name.
	/// </summary>
	public static class FileTypeMapper
	{
		public static FileType ExtensionToType(string fileExtension)
		{
			// Leading and trailing dots are removed and case is ignored, so ".CSV" and "csv" match
			// alike.
			fileExtension = fileExtension.Trim('.');
			FileType fileType;
			try
			{
				bool ignoreCaseWhileParsing = true;
				fileType = (FileType)(Enum.Parse(typeof(FileType), fileExtension, ignoreCaseWhileParsing));
				// Enum.Parse also takes numbers, so only an extension that is a type's name maps to it.
				if (!Enum.GetNames(typeof(FileType)).Contains(fileExtension, StringComparer.OrdinalIgnoreCase))
				{
					fileType = FileType.Unsupported;
				}
			}
			catch (Exception)
			{
				// Unknown, empty or unparsable extensions map to Unsupported.
				fileType = FileType.Unsupported;
			}

			return fileType;
		}
	}
}
