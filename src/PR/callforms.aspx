<%@ Page Language="C#" AutoEventWireup="true" Inherits="PR_CallFroms" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Patient Record</title>
    <script type="text/javascript" src="/javascript/jquery/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="OperationDateSelDiv" runat="server"></div>
        <div id="PatientRecordDiv" runat="server"></div>
    </form>
</body>
</html>
