/*
 * Shows an admin grid of interactive-module records, lets the admin audit, un-audit or delete them
 * one by one or in bulk, and pages through them with hand-built links. Page_Load checks login and
 * permission on the first request, resolves the model ID from the Pub record, and stores it in
 * ViewState and hidden fields. Every handler then calls RepNodeBind, which reads that model ID,
 * looks up the model's table name, loads rows filtered by the "type" query value and hands them to
 * GridPage. GridPage works out the current page from the form or query string and binds the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;

public partial class manage_Pub_Pubsinfo : CustomerPageAction
{
    B_User buser = new B_User();
    B_ModelField bfield = new B_ModelField();
    B_Model bmodel = new B_Model();
    B_Pub pub = new B_Pub();
    /// <summary>
    /// Pages the loaded table for the grid; GridPage sets its source, page size and current index
    /// on each bind.
    /// </summary>
    PagedDataSource cc = new PagedDataSource();
    /// <summary>
    /// Holds the numeric "type" query value, which RepNodeBind uses to pick which set of rows to
    /// load.
    /// </summary>
    private int m_type = 0; //类型
    /// <summary>
    /// One-based page number actually shown, after GridPage clamps the requested page into range.
    /// </summary>
    private int CPage;
    /// <summary>
    /// Requested page number as read from the DropDownList1 form value or the CurrentPage query
    /// value.
    /// </summary>
    private int temppage;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Login and permission checks run on every request, postbacks included, before any data is
        // touched.
        function.AccessRule();
        B_Admin badmin = new B_Admin();
        badmin.CheckIsLogin();

        if (!IsPostBack)
        {
            int Pubid = DataConverter.CLng(Request.QueryString["Pubid"]);
            M_Pub modelpub = pub.GetSelect(Pubid);
            string Powerids = B_Role.GetPowerInfoByIDs(badmin.GetAdminLogin().RoleList);
            // Access is granted if the admin's comma-wrapped role list contains role 1, or if the
            // powers of those roles contain this Pub's table name wrapped in commas. For example,
            // a table "T" must appear as ",T," in the powers.
            if (!(badmin.GetAdminLogin().RoleList.Contains(",1," )) && (!Powerids.Contains("," + modelpub.PubTableName + ",")) )
            {
                function.WriteErrMsg("无权限管理该互动信息!!");
            }
            // These ViewState and hidden-field values carry the Pub and model across postbacks,
            // because the setup below only runs on the first request.
            ViewState["pubid"] = Pubid.ToString();
            ViewState["PubName"] = modelpub.PubName;
            string modelid = modelpub.PubModelID.ToString();

            if (DataConverter.CLng(modelid) <= 0)//没有传入模型ID,则取第一个未删除的模型
            {
                // Falls back to the PubModelID of the first Pub row with PubIsDel=0.
                DataTable dt = pub.Select_Where("PubIsDel=0", " top 1 *", "");
                if (dt.Rows.Count > 0)
                {
                    modelid = dt.Rows[0]["PubModelID"].ToString();
                }
                else
                {
                    function.WriteErrMsg("无模块信息");
                }
            }
            string type =Request.QueryString["type"] == null ? "0" : Request.QueryString["type"];
            M_ModelInfo modelinfo = bmodel.GetModelById(DataConverter.CLng(modelid));

            int nodeid = Request.QueryString["nodeid"] == null ? 0 : DataConverter.CLng(Request.QueryString["nodeid"]);
            // When set, HiddenNode holds a ready-made "&nodeid=..." suffix that the View and Edit
            // redirects append so the node context is kept.
            HiddenNode.Value = "";
            if (nodeid == 0)
            {
                Label1.Text = "<span>内容管理</span> &gt;&gt; <span><a href='###' onclick=OpenLink('PubGuide.aspx','pubmanage.aspx')>互动模块管理</a></span> &gt;&gt; <span>" + modelinfo.ModelName;
            }
            else
            {
                B_Node bll = new B_Node();
                M_Node nodemodel = bll.GetNodeXML(nodeid);
                Label1.Text = "<span>互动信息管理</span> &gt;&gt; <span>" + nodemodel.NodeName;
                HiddenNode.Value = "&nodeid=" + nodeid;
            }
            HdnModelID.Value = modelid;
            HiddenType.Value = type;
            HiddenPubid.Value = Pubid.ToString();
            ViewState["ModelID"] = modelid;
            ViewState["cType"] = "1";
            // This value only seeds temppage. GridPage reads the same sources again and overwrites
            // it.
            if (Request.Form["DropDownList1"] != null)
            {
                temppage = Convert.ToInt32(Request.Form["DropDownList1"]);
            }
            else
            {
                temppage = Convert.ToInt32(Request.QueryString["CurrentPage"]);

            }
            if (Request.QueryString["pageSize"] != null)
            {
                // Stored so that GridPage can read the page size on the first load and in the
                // pager links.
                ViewState["pageSize"] = Request.QueryString["pageSize"];
            }
            RepNodeBind();
        }
    }

    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the header checkbox state to each row's chkSel box on the current grid page.
        for (int i = 0; i <= Egv.Rows.Count - 1; i++)
        {
            CheckBox chkSel = (CheckBox)Egv.Rows[i].FindControl("chkSel");
            if (CheckBox2.Checked)
            {
                chkSel.Checked = true;
            }
            else
            {
                chkSel.Checked = false;
            }

        }
    }
    protected void Egv_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        Egv.PageIndex = e.NewPageIndex;
        RepNodeBind();
    }

    /// <summary>
    /// Returns a red-styled label when the value is exactly "1" and a plain label for any other
    /// value, including null.
    /// </summary>
    public string  shenhe(string shen)
    {
        if (shen == "1")
        {
            return "<span style='color:red'>已审核</span>";
        }
        else
        {
            return "未审核";
        }


    }
    /// <summary>
    /// 执行查看、删除和修改操作
    /// </summary>
    protected void Lnk_Click(object sender, GridViewCommandEventArgs e)
    {
        // View and Edit leave the page by redirect. Audit and Del fall through to the rebind at
        // the end so the grid shows the change.
        if (e.CommandName == "View")
        {
            Page.Response.Redirect("PubView.aspx?ID=" + e.CommandArgument.ToString() + "&Pubid=" + HiddenPubid.Value + HiddenNode.Value);
        }
        if (e.CommandName == "Audit")
        {
            string md_id = e.CommandArgument.ToString();
            int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());

            M_ModelInfo m1 = bmodel.GetModelById(modelid);
            // Toggles the record: if the current state read from the model table is 1, it sets 12,
            // otherwise 13. These are the same values that Button2 and Button3 set in bulk.
            int shenhe = buser.ModelState(m1.TableName, DataConverter.CLng(md_id));
            if (shenhe == 1)
            {
                buser.SetModelState(m1.TableName, DataConverter.CLng(md_id), 12);
            }
            else
            {
                buser.SetModelState(m1.TableName, DataConverter.CLng(md_id), 13);
            }

        }
        if (e.CommandName == "Del")
        {
            string md_id = e.CommandArgument.ToString();
            int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());

            M_ModelInfo m1 = bmodel.GetModelById(modelid);
            // Deletes from the table of the model kept in ViewState, not from a table derived from
            // the row, so ModelID must still match the bound data.
            buser.DelModelInfo(m1.TableName, DataConverter.CLng(md_id));
        }
        if (e.CommandName == "Edit")
        {
            Page.Response.Redirect("EditPub.aspx?ID=" + e.CommandArgument.ToString() + "&small=pubs&Pubid=" + HiddenPubid.Value + HiddenNode.Value);
        }
        RepNodeBind();
    }

    protected void Egv_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[1].Text = e.Row.Cells[1].Text;
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string id = "";
        for (int i = 0; i <= Egv.Rows.Count - 1; i++)
        {
            CheckBox chkSel = (CheckBox)Egv.Rows[i].FindControl("chkSel");
            if (chkSel.Checked)
            {
                // DataKeys is indexed by grid row, so this gives the key of the record shown in
                // row i on the current page only.
                int sid = Convert.ToInt32(Egv.DataKeys[i].Value);
                if (string.IsNullOrEmpty(id))
                {
                    id = sid.ToString();
                }
                else
                {
                    id = id + "," + sid.ToString();
                }

                int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());
                M_ModelInfo m1 = bmodel.GetModelById(modelid);
                // Each checked row is deleted on its own as the loop finds it, and the grid is
                // rebound once after the loop.
                buser.DelModelInfo(m1.TableName, sid);
            }
        }

        RepNodeBind();
        CheckBox2.Checked = false;
    }
    protected void Button2_Click(object sender, EventArgs e)  //点击不审核
    {
        string id = "";
        for (int i = 0; i <= Egv.Rows.Count - 1; i++)
        {
            CheckBox chkSel = (CheckBox)Egv.Rows[i].FindControl("chkSel");
            if (chkSel.Checked)
            {
                int sid = Convert.ToInt32(Egv.DataKeys[i].Value);
                if (string.IsNullOrEmpty(id))
                {
                    id = sid.ToString();
                }
                else
                {
                    id = id + "," + sid.ToString();
                }

                int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());
                M_ModelInfo m1 = bmodel.GetModelById(modelid);

                // Sets state 12 on every checked row of the current page.
                buser.SetModelState(m1.TableName, sid, 12);


            }
        }
        RepNodeBind();
    }
    protected void Button3_Click(object sender, EventArgs e)  //点击审核
    {
        string id = "";
        for (int i = 0; i <= Egv.Rows.Count - 1; i++)
        {
            CheckBox chkSel = (CheckBox)Egv.Rows[i].FindControl("chkSel");
            if (chkSel.Checked)
            {
                int sid = Convert.ToInt32(Egv.DataKeys[i].Value);
                if (string.IsNullOrEmpty(id))
                {
                    id = sid.ToString();
                }
                else
                {
                    id = id + "," + sid.ToString();
                }

                int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());
                M_ModelInfo m1 = bmodel.GetModelById(modelid);
                // Sets state 13 on every checked row of the current page.
                buser.SetModelState(m1.TableName, sid, 13);
            }
        }

        RepNodeBind();
    }

    /// <summary>
    /// 获得回复数
    /// </summary>
    /// <param name="id">主键ID值</param>
    /// <returns>回复的条数</returns>
    public string GetCount(string id)
    {
        int modelid;
        // Reads the Pub again from the ID in the hidden field on every call. A PubModelID of 0 is
        // passed on as model 0.
        M_Pub mo = pub.GetSelect(DataConverter.CLng(HiddenPubid.Value));
        if (mo.PubModelID != 0)
        {
            modelid = mo.PubModelID;
        }
        else
        {
            modelid = 0;
        }
        M_ModelInfo m1 = bmodel.GetModelById(modelid);
        // The count is the number of rows that GetUserModelInfo returns for this ID with the value
        // 13. A null table gives "0条".
        DataTable dt = buser.GetUserModelInfo(m1.TableName, (DataConverter.CLng(id)), 13);

        if (dt != null)
        {
            return dt.Rows.Count.ToString() + "条";
        }
        else
        {
            return "0条";
        }
    }

    /// <summary>
    /// 绑定主节点数据
    /// </summary>
    private void RepNodeBind()
    {
        // Takes "type" from the query string on every call and defaults to "0", so a postback
        // keeps the filter that was in the URL.
        ViewState["cType"] = Request.QueryString["type"] ?? "0";
        m_type = DataConverter.CLng(ViewState["cType"].ToString());
        int modelid = DataConverter.CLng(ViewState["ModelID"].ToString());
        M_ModelInfo m1 = bmodel.GetModelById(modelid);
        try
        {
            // Types 1, 2 and 3 pass 111, 15 and 14. Every other value, 0 included, falls to the
            // default branch with the same arguments as type 1.
            switch (m_type)
            {
                case 1://所有信息

                    DataTable dtp = buser.GetUserModelInfo(m1.TableName, 9, 111);
                    GridPage(dtp);
                    break;
                case 2://审核
                    DataTable dt = buser.GetUserModelInfo(m1.TableName, 9, 15);
                    GridPage(dt);
                    break;
                case 3://未审核
                    DataTable dtl = buser.GetUserModelInfo(m1.TableName, 9, 14);
                    GridPage(dtl);
                    break;
                default:
                    DataTable dt3 = buser.GetUserModelInfo(m1.TableName, 9, 111);
                    GridPage(dt3);
                    break;
            }
        }
        catch
        {
            // Any exception from the load or the bind ends up here, and the message names the
            // model table.
            function.WriteErrMsg("模型表[" + m1.TableName + "]不存在!您可以点");
        }

    }


    public string GetPubTitle(object o)
    {
        // Calls ToString on o, so a null value throws here. An empty title is shown as the Pub
        // name plus "(无标题)".
        if (string.IsNullOrEmpty(o.ToString()))
        {
            o = ViewState["PubName"] + "(无标题)";
        }
        return o.ToString();
    }


    /// <summary>
    /// 换页的处理
    /// </summary>
    /// <param name="dt">table数据</param>
    public void GridPage(DataTable dt)
    {
        // Keeps the full unpaged table in Session under "GridPage".
        Session["GridPage"] = dt;
        if (Request.Form["DropDownList1"] != null)
        {
            temppage = Convert.ToInt32(Request.Form["DropDownList1"]);
        }
        else
        {
            temppage = Convert.ToInt32(Request.QueryString["CurrentPage"]);

        }
        CPage = temppage;
        // A missing, zero or negative page number becomes page 1. For example, the "首页" link sends
        // Currentpage=0, which shows page 1.
        if (CPage <= 0)
        {
            CPage = 1;
        }
        //把DataTable数据给个中间变量cc ，和假的PagedDataSource
        cc.DataSource = dt.DefaultView;
        //设置分页格式    
        if (ViewState["pageSize"] != null && !"".Equals(ViewState["pageSize"]))
        {
            cc.PageSize = Convert.ToInt32(ViewState["pageSize"]);
        }
        else
        {
            cc.PageSize = 20;
        }
        cc.AllowPaging = true;


        // Any selected page other than "1" sets the index here, but the CPage assignment below
        // replaces it whenever CPage stays positive.
        string dropValue = DropDownList1.SelectedValue.Trim();
        if (dropValue != null && dropValue != "1" && !"".Equals(dropValue))
        {
            cc.CurrentPageIndex = Convert.ToInt32(dropValue) - 1;
            DropDownList1.SelectedValue = dropValue;
        }
        //页码超出总页数时(如删光最后一页)显示最后一页
        if (CPage > cc.PageCount)
        {
            CPage = cc.PageCount;
        }
        if (CPage > 0)
        {
            cc.CurrentPageIndex = CPage - 1;
        }
        Egv.DataSource = cc;
        Egv.DataBind();

        Allnum.Text = dt.DefaultView.Count.ToString();
        // With CPage 3 of 3, DPg is clamped to 3 and Downpage is disabled. UPg is 2, so Uppage
        // stays enabled.
        int Tpg = cc.PageCount;
        int UPg = CPage - 1;
        int DPg = CPage + 1;
        if (Tpg <= CPage)
        {
            DPg = Tpg;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }
        if (UPg <= 0)
        {
            UPg = 0;
            Uppage.Enabled = false;
        }
        else
        {
            Uppage.Enabled = true;
        }
        // The query values are URL-encoded before they are placed into the unquoted href
        // attributes below.
        string pubid = HttpUtility.UrlEncode(Request.QueryString["Pubid"]);
        string _type = HttpUtility.UrlEncode(Request.QueryString["type"]);
        string pageSizeParam = HttpUtility.UrlEncode(Convert.ToString(ViewState["pageSize"]));
        //首页
        Toppage.Text = " <a href=?Pubid=" + pubid + "&type=" + _type + "&pageSize=" + pageSizeParam + "&Currentpage=0>首页</a>";
        //上一页
        Uppage.Text = "<a href=?Pubid=" + pubid + "&type=" + _type + "&pageSize=" + pageSizeParam + "&Currentpage=" + UPg.ToString() + ">上一页</a>";
        //下一页
        Downpage.Text = "<a href=?Pubid=" + pubid + "&type=" + _type + "&pageSize=" + pageSizeParam + "&Currentpage=" + DPg.ToString() + ">下一页</a>";
        //尾页
        Endpage.Text = " <a href=?Pubid=" + pubid + "&type=" + _type + "&pageSize=" + pageSizeParam + "&Currentpage=" + Tpg.ToString() + ">尾页</a>";
        //停留当前页
        Nowpage.Text = CPage.ToString();
        PageCount.Text = Tpg.ToString();
        txtPage.Text = cc.PageSize.ToString();
        DropDownList1.Items.Clear(); //清空下列列表
        // The drop-down is rebuilt with one entry per page, 1 to Tpg, then set to the current page
        // so a later postback reports it.
        for (int i = 1; i <= Tpg; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
        DropDownList1.SelectedValue = Nowpage.Text;
    }

    /// <summary>
    /// 下拉列表改变触发的事件
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The grid is rebound first because GridPage clears and refills DropDownList1. The posted
        // choice is then put back into the list and the page label.
        RepNodeBind();
        if (Request.Form["DropDownList1"] != null)
        {
            DropDownList1.SelectedValue = Request.Form["DropDownList1"];
            Nowpage.Text = Request.Form["DropDownList1"];
        }
    }

    /// <summary>
    /// 页码文本框改变触发的事件
    /// </summary>
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // The new size travels in the redirect URL, and Currentpage=0 sends the user back to the
        // first page under the new size.
        ViewState["pageSize"] = txtPage.Text.Trim();
        Response.Redirect("Pubsinfo.aspx?Pubid=" + Request.QueryString["Pubid"] + "&type=" + Request.QueryString["type"] + "&pageSize=" + ViewState["pageSize"] + "&Currentpage=0");

        RepNodeBind();
    }
}
