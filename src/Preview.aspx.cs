/*
 * Renders a label preview image into the HTTP response. The label comes either from a file named
 * by the FormatName query value, read through the native lbread, or from a handle passed as the
 * numeric fp value. MakeLabelPreview draws it to a bitmap handle, and FromHbitmap turns that into
 * a Bitmap. When Width and Heigth are both given and nonzero, the image is scaled before it is
 * written; otherwise it is sent full size.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;
using System.Drawing;
using UtilityClass;

public partial class Preview : System.Web.UI.Page
{
    /// <summary>
    /// Set by Page_Load each request, and freed only when the page read the label itself.
    /// </summary>
    IntPtr LabelFilePtr;
    
    #region dllimport
    [DllImport("LabelMan.dll")]
    public static extern IntPtr lbread(byte[] FileName,int all);
    [DllImport("LabelMan.dll")]
    public static extern void lbfree(IntPtr fp);

    [DllImport("FormatLib.dll")]
    public static extern IntPtr readformat(byte[] FileName);

    [DllImport("tsilbprv.dll")]
    public static extern IntPtr MakeLabelPreview(IntPtr fp, bool iTest);
    [DllImport("tsilbprv.dll")]
    public static extern void SetFieldValue(IntPtr fp, byte[] FieldName, byte[] FieldValue);  
    #endregion
    
    protected void Page_Load(object sender, EventArgs e)
    {
        bool iTest = true;
        Bitmap b;
        string FormatName,fp;
        int i=0;
        bool errorMessage = false;
        if(!IsPostBack)
            Utility.setDllImportPath();
       
        fp = Request.QueryString["fp"];
        if(fp == null)
        {
            FormatName = Request.QueryString["FormatName"];
            if(FormatName == null)
                return;
        
            // Builds a zero-terminated byte string with one byte per char, so "ab" becomes
            // {97,98,0}; Convert.ToByte throws for any char above 255.
            byte[] name = new byte[FormatName.Length+1];
            foreach (char c in FormatName)  
            {
                name[i++] = System.Convert.ToByte(c);
            }
            name[i] = 0;
            LabelFilePtr = lbread(name,1);
        }
        else
        {
            try
            {
                // Parses fp as a decimal integer; text that is not a number throws and the
                // exception propagates.
                LabelFilePtr = (IntPtr)System.Convert.ToInt64(fp);
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        if (LabelFilePtr != IntPtr.Zero)
        {
            
            // Only the exact text "True" turns test mode on; "true" or a missing value gives
            // false.
            if (Request.QueryString["Test"] == "True")
            {
                iTest = true;
            }
            else
            {
               iTest = false;
            }
           
            b = System.Drawing.Image.FromHbitmap(MakeLabelPreview(LabelFilePtr, iTest));
           
            // A handle passed in through fp belongs to the caller and is not freed here.
            if(fp == null)
                lbfree(LabelFilePtr);
        }
        else
        {
            // A zero handle falls back to a stored error image and sets the flag that later
            // selects JPEG output.
            b = new Bitmap(Request.PhysicalApplicationPath + "/Image/errorPreview.JPG");
            errorMessage = true;
        }

        Size previewSize = new Size();
        Size newSize = new Size();

        string sWidth = Request.QueryString["Width"];
        string sHeigth = Request.QueryString["Heigth"];

        if (sWidth == null)
            newSize.Width = 0;
        else
            newSize.Width = System.Convert.ToInt32(sWidth);

        if (sHeigth == null)
            newSize.Height = 0;
        else
            newSize.Height = System.Convert.ToInt32(Request.QueryString["Heigth"]);
        
        if (newSize.Width == 0 || newSize.Height == 0)
        {
            Response.ContentType = "image/gif";
            b.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
        }
        else
        {
            // The thumbnail size comes from the bitmap's width and height and the requested size.
            Utility.calculatePreviewSize(ref previewSize, (uint)b.Width, (uint)b.Height, newSize);

            Bitmap bNew = (Bitmap)b.GetThumbnailImage(previewSize.Width, previewSize.Height, null, IntPtr.Zero);
            Response.ContentType = errorMessage ? "image/jpeg" : "image/gif";
        
            if(!errorMessage)
                bNew.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
            else
                bNew.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            bNew.Dispose();
        }
        b.Dispose();
    }
}
