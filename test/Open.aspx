<%@ Page Language="C#" %>
<%@ Import Namespace="System.Runtime.InteropServices" %>
<script runat="server">
    // Holds a label open, as another page does: answers its pointer from lbread.
    [DllImport("LabelMan.dll")]
    public static extern IntPtr lbread(byte[] FileName, int all);
</script>
<%= lbread(System.Text.Encoding.ASCII.GetBytes(Request.QueryString["FormatName"] + "\0"), 1) %>
