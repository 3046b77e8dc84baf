/*
 * Writes one XML invoice file per call from an InvoiceEntity. Export builds a path under the
 * system drive and lays out a fixed element tree: root fields, buyer fields and a single line item
 * under hwxxs. It then saves the tree with a GBK declaration. The line item's spec text, quantity
 * and unit price are all derived from the area, the integer percentage rate and the amount. Two
 * private helpers turn the two-digit UserKind code into the buyer type label and the buyer id
 * label. Failures inside the try block come back as false rather than as exceptions.
 */
namespace Bus.Customer
{
    using System;
    using System.Xml;

    /// <summary>
    /// 河北省增值税发票导出程序。生成xml文件
    /// </summary>
    class InvoiceExporter
    {
        // 发票享用商户信息
        private const string SAVED_PATH = "\\DZFPKPSJ\\DKWJ\\";

        /// <summary>
        /// Fixed file-name prefix; it is joined with KPF_NSRSBH and the last four digits of the
        /// base invoice number.
        /// </summary>
        private const string FILE_NAME_SOLID = "WBKPSJ";

        // 发票信息标签
        private const string BUSI_ID_FP = "FPMX.DZFP";

        // 发票信息标签注释
        private const string COMMENT_FP = "单张发票信息";

        // 发票细项标签
        private const string BUSI_ID_MX = "MXXX";

        // 发票细项标签注释
        private const string COMMENT_MX = "票据明细数据";

        // 行业分类
        private const string HYFLMC = "商业";

        // 开票方
        private const string KPF_MC = "";

        // 开票方纳税人识别号
        private const string KPF_NSRSBH = "TAXPAYER_ID";

        //面积
        private const string GGXH = "面积";

        // 面积，热力
        private const string HWMC = "年居民采暖费";

        // 热力
        private const string HWMC1 = "年非居民采暖费";

        // 网点编号
        //3位: 4133（改为与编码办公室分配一致的）
        private const string WDBH = "000";

        // 4133:	陕西省国家税务局普通发票(六联无金额限制版)(B) 
        // 4220:	普通发票（非常规）（手输）
        // 4222:	河北省国家税务局通用机打发票(B)
        //发票种类代码
        //11位,42220
        private const string FPZLDM = "42220";

        //河北省国家税务局通用机打发票(B)
        private const string FPZLMC = "河北省国家税务局通用机打发票(B)";

        // 征税发票号码
        //8位,不需要在离线系统中填入
        private const string ZS_FPHM = "";

        // 征税发票代码
        //12位,不需要在离线系统中填入
        private const string ZS_FPDM = "";

        // 单位：5400	(行业代码这里给成5400，不是地区代码)
        //行业代码
        //4位(参见行业分类，不需要在离线系统中填入) 
        private const string HYDM = "5400";

        //行业分类采暖费，不写
        private const string HYFL = "";

        // 天津市:02 以填为准
        // 行业分类代码
        private const string HYFLDM = "02";

        // 出险工号
        // max 15
        //结算批次号
        //15位(不需要在离线系统中填入)
        private const string CXM = "";

        // JSPCH默认值
        // 物流状态
        //5位(不需要在离线系统中填入) 
        private const string WLZT = "";

        // 收付标志
        //1位(不需要在离线系统中填入) 默认为收入
        private const string SFBL = "";

        // ZFBZ默认值
        // 作废标志
        //1位(不需要在离线系统中填入) 默认为正常
        private const string ZFBZ = "";

        //作废日期
        //13位(不需要在离线系统中填入) 
        private const string ZFRQ = "";

        //发票标志
        //2位(不需要在离线系统中填入)
        private const string FPBZ = "";

        //发票行号
        //2位，1代码正常，（不需要在离线系统中填入)
        private const string XH = "";
        // 电子发票系统版本
        //左对齐
        private const string DZFPVER = "V1.0.056";

        // 产品编码
        //  产品编码，可没有(不需要在离线系统中填入)
        private const string CPBM = "";

        // 模板版本号
        //6位(不需要在离线系统中填入) 默认为000000
        private const string PYMBVER = "v00";

        // EWM作废字段
        private const string EWM = "";

        //开票人
        private const string KPR = "1";

        // 购买方用户类型代码
        // 0表示 公司编码
        private const string SPF_XX = "";

        // HH作废字段
        private const string HH = "";

        // DYHH作废字段
        private const string DYHH = "";

        /// <summary>
        /// 开出发票
        /// Get four kinds of invoice except invoice code by special param.
        /// </summary>
        /// <param name="entity">Some fields help to generate a invoice.</param>
        /// <returns>success for true, fail for false</returns>
        public bool Export(InvoiceEntity entity)
        {

            // 共享目录：%SystemDrive%\DZFPKPSJ\DKWJ\
            string SystemDrive = Environment.ExpandEnvironmentVariables("%SystemDrive%");
            // With %SystemDrive% expanding to 'C:', the folder is 'C:\DZFPKPSJ\DKWJ\'. It is
            // created when missing. These steps and the file-name parse run before the try block,
            // so their exceptions propagate instead of returning false.
            var savePath = SystemDrive + SAVED_PATH;

            if (!System.IO.Directory.Exists(savePath))
            {
                System.IO.Directory.CreateDirectory(savePath);
            }

            // BaseInvoiceNo '00012345' gives 12345 % 10000 = 2345, which yields
            // WBKPSJ_TAXPAYER_ID_2345.xml. Numbers sharing their last four digits map to the same
            // file name.
            var savedFile = savePath + FILE_NAME_SOLID + "_" + KPF_NSRSBH + "_" + (int.Parse(entity.BaseInvoiceNo) % 10000).ToString("d4") + ".xml";

            // 根结点：发票信息
            XmlDocument doc;
            XmlElement root;

            XmlElement mainID;

            XmlElement fpmxs;
            XmlElement fpmx;

            XmlElement index;
            XmlElement hyflBM;
            XmlElement fpzlDM;

            XmlElement kpje;

            XmlElement spf_mc;

            XmlElement spf_lx;
            XmlElement spf_xxmc;
            XmlElement spf_nsrsbh;
            XmlElement kpr;
            XmlElement rate;
            XmlElement hwxxs;

            XmlElement hwxx;
            XmlElement hwmc;
            XmlElement ggxh;

            XmlElement hwsl;
            XmlElement dj;
            XmlElement je;

            int intRate;

            try
            {
                doc = new XmlDocument();
                // XmlDocument.Save writes the file in the encoding named by this declaration.
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "GBK", null));
                // 发票信息
                root = doc.CreateElement("FPMX");
                root.SetAttribute("comment", COMMENT_MX);
                doc.AppendChild(root);

                // 发票序列号
                mainID = doc.CreateElement("id");
                // The id, hyfldm, fpzldm, kpr and index elements are appended with no text.
                root.AppendChild(mainID);

                hyflBM = doc.CreateElement("hyfldm");
                root.AppendChild(hyflBM);

                fpzlDM = doc.CreateElement("fpzldm");
                root.AppendChild(fpzlDM);

                // The rate is truncated toward zero, so '28.6' becomes 28. Every later percentage
                // calculation uses this integer.
                intRate = (int)double.Parse(entity.Rate);

                //开票方信息
                kpje = doc.CreateElement("kpje");
                // The invoice total is the entity's SmallBaseMoney to two decimals, the same value
                // written to the line item's je.
                kpje.InnerText = double.Parse(entity.SmallBaseMoney).ToString("F2");
                root.AppendChild(kpje);

                //购买方信息

                spf_mc = doc.CreateElement("spf_mc");
                spf_mc.InnerText = entity.UserName;
                root.AppendChild(spf_mc);

                kpr = doc.CreateElement("kpr");
                root.AppendChild(kpr);

                spf_lx = doc.CreateElement("spf_lx");
                // 生产部的发票模板上缺少了这一项
                spf_lx.InnerText = Spflx2String(entity.UserKind);
                root.AppendChild(spf_lx);

                spf_xxmc = doc.CreateElement("spf_xxmc");
                spf_xxmc.InnerText = Spfxxmc2String(entity.UserKind);
                root.AppendChild(spf_xxmc);

                spf_nsrsbh = doc.CreateElement("spf_nsrsbh");
                // The buyer id element holds the user's PaperWork value.
                spf_nsrsbh.InnerText = entity.PaperWater;
                root.AppendChild(spf_nsrsbh);

                //hwxx列表
                hwxxs = doc.CreateElement("hwxxs");
                root.AppendChild(hwxxs);

                // Exactly one hwxx line item is written per file.
                hwxx = doc.CreateElement("hwxx");
                hwxxs.AppendChild(hwxx);

                index = doc.CreateElement("index");
                hwxx.AppendChild(index);

                //开票时复制的发票，有此字段，是按照北京年份填写2011
                hwmc = doc.CreateElement("hwmc");
                // The item name is prefixed with the current year from the clock, not the
                // payment's happen date. '01' gets the residential text and any other kind gets
                // the non-residential text.
                if ("01".Equals(entity.UserKind))
                {
                    hwmc.InnerText = (DateTime.Now).ToString("yyyy") + HWMC;
                }
                else
                {
                    hwmc.InnerText = (DateTime.Now).ToString("yyyy") + HWMC1;
                }
                hwxx.AppendChild(hwmc);

                ggxh = doc.CreateElement("ggxh");
                //当费率为C类单位费率的28%的时候采暖面积要以实际数的28%来打出。
                if (intRate < 100)
                {
                    // A rate below 100 shows the area scaled by a percentage, so area 80 at rate
                    // 28 gives '80*28%'.
                    ggxh.InnerText = double.Parse(entity.UserSquare).ToString() + "*" + intRate + "%";// 纠错
                }
                else
                {
                    // A rate of 100 or more shows the plain area, such as '80'.
                    ggxh.InnerText = double.Parse(entity.UserSquare).ToString();
                }
                hwxx.AppendChild(ggxh);

                // The quantity is the area scaled by the rate: 28 * 80 / 100 = 22.4.
                hwsl = doc.CreateElement("hwsl");
                //折扣系数
                hwsl.InnerText = (intRate * double.Parse(entity.UserSquare)/100).ToString();
                hwxx.AppendChild(hwsl);

                // The unit price is the amount divided by that quantity: 500 / 28 * 100 / 80 gives
                // '22.32', so price times quantity is roughly the amount.
                dj = doc.CreateElement("dj");
                //单价
                dj.InnerText =
                    (double.Parse(entity.SmallBaseMoney) / intRate * 100 / double.Parse(entity.UserSquare)).ToString("F2");
                hwxx.AppendChild(dj);

                je = doc.CreateElement("je");
                // The line amount repeats kpje, so the file's total and its single line always
                // match.
                je.InnerText = double.Parse(entity.SmallBaseMoney).ToString("F2");
                hwxx.AppendChild(je);

                // Save is the last step, so an exception earlier in the try leaves no file. An
                // existing file of the same name is replaced.
                doc.Save(savedFile);

                return true;
            }
            catch
            {
                // Any exception from parsing Rate, UserSquare or SmallBaseMoney, or from saving,
                // becomes false.
                return false;
            }
        }
        /// <summary>
        /// 购买方类型，与模板有关
        /// </summary>
        /// <param name="lx"></param>
        /// <returns>1	个人 2	工商户 3	企业 </returns>
        private string Spflx2String(string lx)
        {
            // Codes '01' to '04' map to buyer type labels; any other code, including null, falls
            // through to an empty string.
            switch (lx)
            {
                case "01":
                    return "其他个人";
                case "02":
                    return "工商户";
                case "03":
                    return "企业";
                case "04":
                    return "行政事业单位及其他";
            }
            return "";
        }

        /// <summary>
        /// 购买方信息名称，与模板有关
        /// </summary>
        /// <param name="lx"></param>
        /// <returns></returns>
        private string Spfxxmc2String(string lx)
        {
            // Gives the label printed before the buyer id. '02' and '03' share the taxpayer number
            // label, and unknown codes give an empty string.
            switch (lx)
            {
                case "01":
                    return "身份证号(非必填)：";
                case "02":
                    return "纳税人识别号：";
                case "03":
                    return "纳税人识别号：";
                case "04":
                    return "组织机构代码：";
            }
            return "";
        }
    }
}
