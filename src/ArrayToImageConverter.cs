/*
 * Turns a byte array into an image source for one-way binding; converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace MysteryNovels
{
    public class ArrayToImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			byte[] bmp = value as byte[];
			// Null or any non-byte-array value yields null, so no image is shown.
			if (bmp == null)
			{
				return null;
			}

			// The factory wraps the same array in a new MemoryStream each time it is called.
			return ImageSource.FromStream(() =>
			{
				return new MemoryStream(bmp);
			});
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
