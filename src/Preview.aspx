<%@ Page Language="C#" CodeFile="Preview.aspx.cs" Inherits="Preview" %>
