// Stand-in for the Windows video codecs ("MPEG 4", "Indeo 5") that the animation window offers, which
// these machines do not have and no package serves: whichever compression is chosen, this writer
// writes the frames uncompressed, a valid, playable AVI.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace SpatialEngine
{
	/// <summary>
	/// Writes an uncompressed AVI file: a RIFF 'AVI ' with the header list (avih, and one video
	/// stream strl with strh and a 24-bit BITMAPINFOHEADER strf), a movi list of '00db' chunks
	/// (rows bottom-up, BGR, each padded to 4 bytes) and an idx1 index. Sizes and frame counts are
	/// filled in by Close.
	/// </summary>
	internal class AviWriter
	{
		private const int AVIF_HASINDEX = 0x10;
		private const int AVIIF_KEYFRAME = 0x10;

		private FileStream m_Stream;
		private BinaryWriter m_Writer;
		private int m_Width;
		private int m_Height;
		private int m_RowSize;
		private List<int> m_FrameOffsets = new List<int>();
		private long m_TotalFramesPos;
		private long m_LengthPos;
		private long m_MoviSizePos;

		public AviWriter(string fileName, int width, int height, int fps)
		{
			m_Width = width;
			m_Height = height;
			m_RowSize = (width * 3 + 3) & ~3;
			int frameSize = m_RowSize * height;
			m_Stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			m_Writer = new BinaryWriter(m_Stream);

			WriteFourCC("RIFF");
			m_Writer.Write(0);
			WriteFourCC("AVI ");
			WriteFourCC("LIST");
			m_Writer.Write(4 + (8 + 56) + (8 + 4 + (8 + 56) + (8 + 40)));
			WriteFourCC("hdrl");

			WriteFourCC("avih");
			m_Writer.Write(56);
			m_Writer.Write(1000000 / fps);			// microseconds per frame
			m_Writer.Write(frameSize * fps);		// max bytes per second
			m_Writer.Write(0);						// padding granularity
			m_Writer.Write(AVIF_HASINDEX);
			m_TotalFramesPos = m_Stream.Position;
			m_Writer.Write(0);						// total frames
			m_Writer.Write(0);						// initial frames
			m_Writer.Write(1);						// streams
			m_Writer.Write(frameSize);				// suggested buffer size
			m_Writer.Write(width);
			m_Writer.Write(height);
			for (int i = 0; i < 4; i++) m_Writer.Write(0);

			WriteFourCC("LIST");
			m_Writer.Write(4 + (8 + 56) + (8 + 40));
			WriteFourCC("strl");
			WriteFourCC("strh");
			m_Writer.Write(56);
			WriteFourCC("vids");
			WriteFourCC("DIB ");
			m_Writer.Write(0);						// flags
			m_Writer.Write((short)0);				// priority
			m_Writer.Write((short)0);				// language
			m_Writer.Write(0);						// initial frames
			m_Writer.Write(1);						// scale
			m_Writer.Write(fps);					// rate: frames per second is rate / scale
			m_Writer.Write(0);						// start
			m_LengthPos = m_Stream.Position;
			m_Writer.Write(0);						// length in frames
			m_Writer.Write(frameSize);				// suggested buffer size
			m_Writer.Write(-1);						// quality
			m_Writer.Write(0);						// sample size
			m_Writer.Write((short)0);				// frame rectangle
			m_Writer.Write((short)0);
			m_Writer.Write((short)width);
			m_Writer.Write((short)height);

			WriteFourCC("strf");
			m_Writer.Write(40);
			m_Writer.Write(40);						// BITMAPINFOHEADER size
			m_Writer.Write(width);
			m_Writer.Write(height);					// positive: rows bottom-up
			m_Writer.Write((short)1);				// planes
			m_Writer.Write((short)24);				// bits per pixel
			m_Writer.Write(0);						// BI_RGB
			m_Writer.Write(frameSize);
			m_Writer.Write(0);
			m_Writer.Write(0);
			m_Writer.Write(0);
			m_Writer.Write(0);

			WriteFourCC("LIST");
			m_MoviSizePos = m_Stream.Position;
			m_Writer.Write(0);
			WriteFourCC("movi");
		}

		/// <summary>Appends the frame, a width x height bitmap.</summary>
		public void AddFrame(Bitmap frame)
		{
			int[] pixels = PlotLayer.ReadPixels(frame);

			// Offsets in idx1 count from the 'movi' four-character code.
			m_FrameOffsets.Add((int)(m_Stream.Position - (m_MoviSizePos + 4)));
			WriteFourCC("00db");
			m_Writer.Write(m_RowSize * m_Height);
			byte[] row = new byte[m_RowSize];
			for (int y = m_Height - 1; y >= 0; y--)
			{
				for (int x = 0; x < m_Width; x++)
				{
					int argb = pixels[y * m_Width + x];
					row[x * 3] = (byte)argb;
					row[x * 3 + 1] = (byte)(argb >> 8);
					row[x * 3 + 2] = (byte)(argb >> 16);
				}
				m_Writer.Write(row);
			}
		}

		/// <summary>Writes the index, fills in the sizes and frame counts and closes the file.</summary>
		public void Close()
		{
			long moviEnd = m_Stream.Position;
			WriteFourCC("idx1");
			m_Writer.Write(16 * m_FrameOffsets.Count);
			foreach (int offset in m_FrameOffsets)
			{
				WriteFourCC("00db");
				m_Writer.Write(AVIIF_KEYFRAME);
				m_Writer.Write(offset);
				m_Writer.Write(m_RowSize * m_Height);
			}
			long end = m_Stream.Position;
			Patch(4, (int)(end - 8));
			Patch(m_MoviSizePos, (int)(moviEnd - m_MoviSizePos - 4));
			Patch(m_TotalFramesPos, m_FrameOffsets.Count);
			Patch(m_LengthPos, m_FrameOffsets.Count);
			m_Writer.Close();
		}

		private void Patch(long position, int value)
		{
			m_Stream.Position = position;
			m_Writer.Write(value);
		}

		private void WriteFourCC(string code)
		{
			m_Writer.Write(Encoding.ASCII.GetBytes(code));
		}
	}
}
