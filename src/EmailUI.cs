using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
public class EmailUI : UILogicBase
{
    static private EmailUI _instance;
    public EmailUI()
    {
    }

    static public EmailUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EmailUI();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 邮件服务器. The phone build sent to "smtp.qq.com"; here it is this machine, where no mail
    /// server listens, so the send fails at once and the mailto fallback opens.
    /// </summary>
    public static string SmtpHost = "127.0.0.1";
    /// <summary>
    /// 邮箱密码, a setting read from the SMTP_PASSWORD environment variable so that the client
    /// holds no credential.
    /// </summary>
    public static string SmtpPassword = System.Environment.GetEnvironmentVariable("SMTP_PASSWORD");

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.EmailUI);
    }


    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, delegate (GameObject o) { CloseUI(); });
        mono.AddClick(transform.Find("info/Sprite1/Button").gameObject, SendEmail);
    }
    void SendEmail(GameObject go)
    {
        string biaoti = transform.Find("info/zhuti/Input").gameObject.GetComponent<UIInput>().value;
        string neirong = transform.Find("info/neirong/Input").gameObject.GetComponent<UIInput>().value;
        if (string.IsNullOrEmpty(biaoti))
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.qingtianxiezhuti), Color.red);
            return;
        }
        if (string.IsNullOrEmpty(neirong))
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.qingtianxieneirong), Color.red);
            return;
        }

        try
        {
            using MailMessage mailMessage = new MailMessage();
            mailMessage.From = new MailAddress("feedback@mail.example");// 你的邮件地址
            mailMessage.To.Add("feedback@mail.example");
            string luxing = " 探险队 苹果";
#if UNITY_ANDROID
            luxing = " 探险队 安卓";
#endif

            mailMessage.Subject = biaoti + luxing+ Application.version;
            mailMessage.Body = neirong;

            using SmtpClient smtpClient = new SmtpClient(SmtpHost);
            smtpClient.Credentials = new NetworkCredential("feedback@mail.example", SmtpPassword);// 你的邮箱账户名, 密码见 SmtpPassword
            smtpClient.EnableSsl = true;
            ServicePointManager.ServerCertificateValidationCallback =
                                 (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            smtpClient.SendCompleted += new SendCompletedEventHandler(Client_SendCompleted);
            smtpClient.Send(mailMessage);

            CloseUI();
            Singleton<TimerManager>.Instance.Schedule(1, delegate (Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.fasongchenggong), Color.green);
            }, true);
        }
        catch (System.MissingMethodException e)
        {
            SendEmailUrl();
            Debug.LogError("111"+e);


        }catch (System.Exception e)
        {
            SendEmailUrl();

            Debug.LogError(e);

           
        }
    }

    static void Client_SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            Debug.LogError(e.Error);
            PopWordUI.Instance.Pop(e.Error.ToString(), Color.red);
        }
    }
    public void SendEmailUrl()
    {
        string biaoti = transform.Find("info/zhuti/Input").gameObject.GetComponent<UIInput>().value;
        string neirong = transform.Find("info/neirong/Input").gameObject.GetComponent<UIInput>().value;
        string receiver= "feedback@mail.example"; //接受者
        string subject = MyEscapeURL(biaoti + " 地牢探险队");//邮件标题
        string body = MyEscapeURL(neirong);//邮件内容
        System.Uri uri = new System.Uri("mailto:" + receiver+"?subject=" + subject + "&body=" +body);
        Application.OpenURL(uri.AbsoluteUri);
        Debug.LogError("SendEmailUrl");
    }
    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
