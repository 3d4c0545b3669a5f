using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Mono.Data.Sqlite;
using NUnit.Framework;

//通过 make test 启动的站点测试 Pubsinfo.aspx,每个测试前重建数据库
[TestFixture]
public class PubsinfoTests
{
    /// <summary>
    /// The path is relative to the working directory.
    /// </summary>
    const string Site = "../../src/software/evretix8.2web/"; //nunit-console 在 tests/bin 中运行
    /// <summary>
    /// This value must equal the AdminPassword stored for the login name, or GetAdminLogin rejects
    /// the cookie.
    /// </summary>
    const string Md5 = "7FEF6171469E80D32C0559F88B377245"; //admin888

    /// <summary>
    /// Runs once before all tests and waits until the page shows Allnum, meaning the site is up and
    /// the login is accepted.
    /// </summary>
    [TestFixtureSetUp]
    public void WaitForSite()
    {
        Until("Allnum");
    }

    [SetUp]
    public void ResetDatabase()
    {
        // The whole script is passed as a single command text.
        Sql(File.ReadAllText(Site + "App_Data/EvreTix.sql"));
    }

    static string Sql(string sql)
    {
        // Opens a new connection per call and returns the first column of the first row as text,
        // or "" when there is none.
        using (SqliteConnection conn = new SqliteConnection("Data Source=" + Site + "App_Data/EvreTix.db"))
        {
            conn.Open();
            return Convert.ToString(new SqliteCommand(sql, conn).ExecuteScalar());
        }
    }

    //返回页面或跳转地址
    static string Send(string query, string form = null, string name = "admin", string password = Md5)
    {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/manage/Pub/Pubsinfo.aspx?" + query);
        // Redirects are not followed, so their Location can be returned and checked.
        req.AllowAutoRedirect = false;
        if (name != null)
        {
            // Written as a raw header in the multi-value form that the page reads through
            // cookie.Values; a null name sends no cookie.
            req.Headers["Cookie"] = "ManageState=LoginName=" + name + "&Password=" + password;
        }
        if (form != null)
        {
            byte[] body = Encoding.UTF8.GetBytes(form);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.GetRequestStream().Write(body, 0, body.Length);
        }
        using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
        {
            // The redirect target is preferred over the body. Error statuses throw a WebException
            // instead of returning.
            return res.Headers["Location"] ?? new StreamReader(res.GetResponseStream()).ReadToEnd();
        }
    }

    //像浏览器一样回发页面的隐藏字段和文本框,加上 fields(名,值,...)
    static string PostBack(string query, string target, params string[] fields)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        // Fetches the page first and collects inputs whose tag starts with a hidden or text type,
        // which includes the WebForms state fields.
        foreach (Match input in Regex.Matches(Send(query), "<input type=\"(?:hidden|text)\"[^>]*>"))
        {
            // Values are HTML-decoded because the page encodes them; an input with no value gets
            // "".
            form[Regex.Match(input.Value, " name=\"([^\"]*)\"").Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Match(input.Value, " value=\"([^\"]*)\"").Groups[1].Value);
        }
        // Tells the page which control raised the postback. Button posts pass "" and rely on the
        // button's own name/value pair instead.
        form["__EVENTTARGET"] = target;
        // fields alternate name and value, e.g. "DropDownList1","2"; an odd count runs past the
        // array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        // Values are URL-encoded, but keys are sent as they are.
        return Send(query, string.Join("&", form.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value))));
    }

    //列表中各行的标题
    static string Titles(string html)
    {
        // A row is recognised by a numeric cell followed by its title cell, so
        // "<td>2</td><td>甲</td>" yields 甲.
        return string.Join(",", Regex.Matches(html, "<td>\\d+</td><td>(.*?)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
    }

    //等站点启动或因 web.config 修改而重启后给出含 expected 的页面
    static string Until(string expected)
    {
        string html = "";
        // Tries up to 120 times, 500 ms apart (about a minute), and returns the last HTML even if
        // expected never appears.
        for (int i = 0; i < 120 && !html.Contains(expected); i++)
        {
            Thread.Sleep(500);
            try
            {
                html = Send("Pubid=1");
            }
            catch (WebException e)
            {
                // The error response is closed so its connection is released while the site is
                // restarting.
                if (e.Response != null)
                {
                    e.Response.Close();
                }
            }
        }
        return html;
    }

    [Test]
    public void ListShowsTitleStateRepliesAndTotal()
    {
        // Row 3 has ParentID 1, so it counts as a reply to 甲 and isn't listed itself. That leaves
        // a total of 2, newest first, with the empty title shown as 留言(无标题).
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 0), (2, 0, '', 1), (3, 1, '回复', 1)");
        string html = Send("Pubid=1");
        Assert.AreEqual("留言(无标题),甲", Titles(html));
        StringAssert.Contains("<td>留言(无标题)</td><td><span style='color:red'>已审核</span></td><td>0条</td>", html);
        StringAssert.Contains("<td>甲</td><td>未审核</td><td>1条</td>", html);
        StringAssert.Contains("<span id=\"Allnum\">2</span>", html);
        StringAssert.Contains("&gt;&gt; <span>留言模型</span>", html);
    }

    [Test]
    public void FilterByState()
    {
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 1), (2, 0, '乙', 0)");
        // type=2 shows only audited rows and type=3 only unaudited ones.
        Assert.AreEqual("甲", Titles(Send("Pubid=1&type=2")));
        Assert.AreEqual("乙", Titles(Send("Pubid=1&type=3")));
    }

    [Test]
    public void PagingByLinksDropDownAndPageSize()
    {
        Sql("insert into ZL_Pub_Message (ParentID, PubTitle) values (0, '甲'), (0, '乙'), (0, '丙')");
        // Listed newest first, 丙 and 乙 fill page 1 and 甲 alone lands on page 2.
        string html = Send("Pubid=1&pageSize=2&Currentpage=2");
        Assert.AreEqual("甲", Titles(html));
        StringAssert.Contains("pageSize=2&Currentpage=1>上一页", html);
        StringAssert.Contains("pageSize=2&Currentpage=2>尾页", html);
        Assert.AreEqual("甲", Titles(PostBack("Pubid=1&pageSize=2", "DropDownList1", "DropDownList1", "2")));
        StringAssert.EndsWith("?Pubid=1&type=&pageSize=2&Currentpage=0", PostBack("Pubid=1", "txtPage", "txtPage", "2"));
        // An empty pageSize falls back to 20.
        StringAssert.Contains("value=\"20\"", Send("Pubid=1&pageSize="));
        // ctl02 is the first grid row, here 甲; once it is deleted the remaining 丙 and 乙 fit on one
        // page.
        Assert.AreEqual("丙,乙", Titles(PostBack("Pubid=1&pageSize=2&Currentpage=2", "Egv$ctl02$lnkDel")));
    }

    [Test]
    public void AuditToggles()
    {
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 0)");
        // Clicking the same row twice flips PubStart from 0 to 1 and back.
        PostBack("Pubid=1", "Egv$ctl02$lnkAudit");
        Assert.AreEqual("1", Sql("select PubStart from ZL_Pub_Message"));
        PostBack("Pubid=1", "Egv$ctl02$lnkAudit");
        Assert.AreEqual("0", Sql("select PubStart from ZL_Pub_Message"));
    }

    [Test]
    public void DelDeletesTheRow()
    {
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 0), (2, 0, '乙', 0)");
        // Newest first, ctl02 is 乙 and ctl03 is 甲, so only 乙 remains.
        Assert.AreEqual("乙", Titles(PostBack("Pubid=1", "Egv$ctl03$lnkDel")));
    }

    [Test]
    public void ViewAndEditRedirect()
    {
        Sql("insert into ZL_Pub_Message values (5, 0, '甲', 0)");
        // The edit link also carries the nodeid from the list's query.
        StringAssert.EndsWith("/PubView.aspx?ID=5&Pubid=1", PostBack("Pubid=1", "Egv$ctl02$lnkView"));
        StringAssert.EndsWith("/EditPub.aspx?ID=5&small=pubs&Pubid=1&nodeid=1", PostBack("Pubid=1&nodeid=1", "Egv$ctl02$lnkEdit"));
    }

    [Test]
    public void SelectAllChecksEveryRow()
    {
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 0), (2, 0, '乙', 0)");
        // Counts the row checkboxes that come back checked.
        Assert.AreEqual(2, Regex.Matches(PostBack("Pubid=1", "CheckBox2", "CheckBox2", "on"), "chkSel\" checked").Count);
    }

    [Test]
    public void BulkAuditUnauditAndDeleteCheckedRows()
    {
        Sql("insert into ZL_Pub_Message values (1, 0, '甲', 0), (2, 0, '乙', 0), (3, 0, '丙', 0)");
        // Rows run 3, 2, 1 from ctl02, so the steps audit 2 and 3, then unaudit 3, then delete 3
        // and 1.
        PostBack("Pubid=1", "", "Egv$ctl02$chkSel", "on", "Egv$ctl03$chkSel", "on", "Button3", "审核通过");
        Assert.AreEqual("2,3", Sql("select group_concat(ID) from ZL_Pub_Message where PubStart=1"));
        PostBack("Pubid=1", "", "Egv$ctl02$chkSel", "on", "Button2", "取消审核");
        Assert.AreEqual("2", Sql("select group_concat(ID) from ZL_Pub_Message where PubStart=1"));
        PostBack("Pubid=1", "", "Egv$ctl02$chkSel", "on", "Egv$ctl04$chkSel", "on", "Button1", "删除选中");
        Assert.AreEqual("2", Sql("select group_concat(ID) from ZL_Pub_Message"));
    }

    [Test]
    public void BreadcrumbShowsTheNode()
    {
        StringAssert.Contains("<span>互动信息管理</span> &gt;&gt; <span>留言板</span>", Send("Pubid=1&nodeid=1"));
    }

    [Test]
    public void GuardsRefuse()
    {
        // With no cookie, and again with a wrong password, the page refuses.
        Assert.AreEqual("请先登录后台!", Send("Pubid=1", null, null));
        Assert.AreEqual("请先登录后台!", Send("Pubid=1", null, "admin", "0"));
        // The seeded roles let ",2," manage this module and not ",3,", as the next two assertions
        // expect.
        Sql("insert into ZL_Manager (AdminName, AdminPassword, RoleList) values ('msg', '" + Md5 + "', ',2,'), ('other', '" + Md5 + "', ',3,')");
        Assert.AreEqual("无权限管理该互动信息!!", Send("Pubid=1", null, "other"));
        StringAssert.Contains("Allnum", Send("Pubid=1", null, "msg"));
        Sql("update ZL_Model set TableName='ZL_Pub_None'");
        Assert.AreEqual("模型表[ZL_Pub_None]不存在!您可以点", Send("Pubid=1"));
        // With every module marked deleted, even Pubid=2 reports no module.
        Sql("update ZL_Pub set PubIsDel=1");
        Assert.AreEqual("无模块信息", Send("Pubid=2"));
    }

    [Test]
    public void ManageIPRefusesOtherAddresses()
    {
        string config = File.ReadAllText(Site + "web.config");
        try
        {
            File.WriteAllText(Site + "web.config", config.Replace("value=\"\"", "value=\"127.0.0.2\""));
            Assert.AreEqual("您的IP[127.0.0.1]无权访问后台!", Until("无权访问"));
        }
        finally
        {
            // Restores the file and waits for the restart, so later tests see the normal page.
            File.WriteAllText(Site + "web.config", config);
            Until("Allnum");
        }
    }
}
