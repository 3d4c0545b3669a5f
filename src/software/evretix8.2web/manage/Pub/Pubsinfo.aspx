<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Pubsinfo.aspx.cs" Inherits="manage_Pub_Pubsinfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>互动信息管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="Label1" runat="server" /></div>
    <asp:HiddenField ID="HiddenNode" runat="server" />
    <asp:HiddenField ID="HdnModelID" runat="server" />
    <asp:HiddenField ID="HiddenType" runat="server" />
    <asp:HiddenField ID="HiddenPubid" runat="server" />
    <div>
        <a href="Pubsinfo.aspx?type=1&Pubid=<%=HiddenPubid.Value %>">所有信息</a>
        <a href="Pubsinfo.aspx?type=2&Pubid=<%=HiddenPubid.Value %>">已审核</a>
        <a href="Pubsinfo.aspx?type=3&Pubid=<%=HiddenPubid.Value %>">未审核</a>
    </div>
    <asp:GridView ID="Egv" runat="server" DataKeyNames="ID" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnRowCommand="Lnk_Click" OnRowDataBound="Egv_RowDataBound" OnPageIndexChanging="Egv_PageIndexChanging">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ID" HeaderText="ID" />
            <asp:TemplateField HeaderText="标题">
                <ItemTemplate><%# GetPubTitle(Eval("PubTitle")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# shenhe(Eval("PubStart").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="回复">
                <ItemTemplate><%# GetCount(Eval("ID").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lnkView" runat="server" CommandName="View" CommandArgument='<%# Eval("ID") %>' Text="查看" />
                    <asp:LinkButton ID="lnkAudit" runat="server" CommandName="Audit" CommandArgument='<%# Eval("ID") %>' Text="审核" />
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ID") %>' Text="修改" />
                    <asp:LinkButton ID="lnkDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ID") %>' Text="删除"
                        OnClientClick="return confirm('确定删除?');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div>
        <asp:CheckBox ID="CheckBox2" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CheckBox2_CheckedChanged" />
        <asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click" OnClientClick="return confirm('确定删除选中的信息?');" />
        <asp:Button ID="Button2" runat="server" Text="取消审核" OnClick="Button2_Click" />
        <asp:Button ID="Button3" runat="server" Text="审核通过" OnClick="Button3_Click" />
    </div>
    <div>
        共<asp:Label ID="Allnum" runat="server" />条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Uppage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        第<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageCount" runat="server" />页
        每页<asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条
        转到<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页
    </div>
    </form>
</body>
</html>
