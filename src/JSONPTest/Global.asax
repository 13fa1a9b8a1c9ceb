<%@ Application Inherits="JSONPTest.WebApiApplication" %>
