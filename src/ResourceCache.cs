/*
 * Lazily loads and caches the row-marker bitmaps embedded in the Windows Forms assembly for grid
 * rows. The bitmaps and the assembly reference are static, so the whole process shares one copy of
 * each. Each getter fetches the assembly on first use, builds its bitmap from the named manifest
 * resource stream, and then returns the cached instance on every later call. The private
 * constructor keeps callers on the static properties.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.IO;

namespace LanteRia.Components.WindowsUI
{
    internal sealed class ResourceCache
    {        
        /// <summary>
        /// Looked up at most once and shared by all four getters.
        /// </summary>
        private static Assembly systemWindowsFormsAssembly;
        private static Bitmap dataGridRowPencil;
		private static Bitmap dataGridRowError;
		private static Bitmap dataGridRowRight;
		private static Bitmap dataGridRowStar;

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private ResourceCache()
        {
        }

		public static Bitmap DataGridRowPencil
		{
			get
			{
				if (dataGridRowPencil == null)
				{
					if (systemWindowsFormsAssembly == null)
					{
						systemWindowsFormsAssembly = GetSystemWindowsFormsAssembly();
					}
					// The resource names must match the embedded resources of the Windows Forms
					// assembly exactly.
					dataGridRowPencil = new Bitmap(GetRowMarkerStream("System.Windows.Forms.DataGridRow.pencil.bmp"));
				}
				return dataGridRowPencil;
			}
		}

		public static Bitmap DataGridRowError
		{
			get
			{
				if (dataGridRowError == null)
				{
					if (systemWindowsFormsAssembly == null)
					{
						systemWindowsFormsAssembly = GetSystemWindowsFormsAssembly();
					}
					dataGridRowError = new Bitmap(GetRowMarkerStream("System.Windows.Forms.DataGridRow.error.bmp"));
				}
				return dataGridRowError;
			}
		}

		public static Bitmap DataGridRowRight
		{
			get
			{
				if (dataGridRowRight == null)
				{
					if (systemWindowsFormsAssembly == null)
					{
						systemWindowsFormsAssembly = GetSystemWindowsFormsAssembly();
					}
					dataGridRowRight = new Bitmap(GetRowMarkerStream("System.Windows.Forms.DataGridRow.right.bmp"));
				}
				return dataGridRowRight;
			}
		}

		public static Bitmap DataGridRowStar
		{
			get
			{
				if (dataGridRowStar == null)
				{
					if (systemWindowsFormsAssembly == null)
					{
						systemWindowsFormsAssembly = GetSystemWindowsFormsAssembly();
					}
					dataGridRowStar = new Bitmap(GetRowMarkerStream("System.Windows.Forms.DataGridRow.star.bmp"));
				}
				return dataGridRowStar;
			}
		}

		~ResourceCache()
		{
			if (dataGridRowPencil != null)
			{
				dataGridRowPencil.Dispose();
				dataGridRowPencil = null;
			}
			if (dataGridRowRight != null)
			{
				dataGridRowRight.Dispose();
				dataGridRowPencil = null;
			}
			if (dataGridRowStar != null)
			{
				dataGridRowStar.Dispose();
				dataGridRowPencil = null;
			}
		}

        /// <summary>
        /// Reads a row marker from the Windows Forms assembly, or, where that assembly does not
        /// hold it (Mono's does not), the blank placeholder that this library carries under the
        /// same name.
        /// </summary>
        private static Stream GetRowMarkerStream(string name)
        {
            Stream stream = systemWindowsFormsAssembly.GetManifestResourceStream(name);
            if (stream == null)
            {
                stream = typeof(ResourceCache).Assembly.GetManifestResourceStream(name);
            }
            return stream;
        }

        private static Assembly GetSystemWindowsFormsAssembly()
        {
            // Any Windows Forms type resolves to the same assembly, and the Form type is used to
            // reach it.
            return typeof(System.Windows.Forms.Form).Assembly;
        }
    }
}
