<%@ Application Inherits="Bon_Voyage.MvcApplication" Language="C#" %>
