// Stand-in for the broker's servers that VTradeBoss talks to, for local runs and tests (127.0.0.1 only):
//   POST /passport/login     the passport sign-in of HsLogin: checks the RSA-encrypted password and answers
//                            sid; premium membership member.lv2 is a paid check and is always 0, never 1
//   POST /trade/login        the boss trade login of VTradeLogin: checks the MD5 of the password, answers
//                            token and role; a new login of an account replaces its token
//   GET  /api/<name>         the boss API of HsOmsTradeHttp; a replaced or unknown x-access-token is
//                            answered {"success":false,"errorCode":401}
//   POST /loginmonitor/      the login monitor of ProLoginManageClient: records a login, answers its loginId
//   GET  /loginmonitor/?loginId=N   asked by ProLoginManageServerIo: code 104 once the account has signed in
//                            again, otherwise 0
// Every answer is worked out from data.json (embedded): bosses, stocks, dealers, positions, today's orders,
// and the seeds from which the deals of past days are generated (the same for a date on every start).
// Run: mono StandIn.exe 5080   (tests: new StandInServer().Start(port) ... Stop())
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;

namespace StandIn
{
    public class StandInServer
    {
        private class Dealer { public int id; public string alias, account, boss, status, trade; public decimal balance; public string Basic => $"{alias}({account})"; }
        private class Stock { public string code, name; public decimal price, prev; }
        private class Position { public int dealer, qty; public string stock; public decimal cost; }
        private class Order
        {
            public int dealer, qty, filled, status, day;
            public string stock, side, time, updateTime, entrustNo;
            public decimal price, dealPrice, pnl, Fee;
            public DateTime Date;
            public decimal Amount => filled * dealPrice;
            public decimal Net => pnl - Fee;
        }

        private readonly DateTime today = DateTime.Today;
        private HttpListener listener;
        private JObject data;
        private Dictionary<string, Stock> stocks;
        private List<Dealer> dealers;
        private List<Position> positions;
        private List<Order> orders;
        private AsymmetricKeyParameter passportKey;
        /// <summary>account -> its current trade token</summary>
        private readonly Dictionary<string, string> tokenOf = new Dictionary<string, string>();
        /// <summary>login monitor: the account of login id i + 1</summary>
        private readonly List<string> monitorLogins = new List<string>();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            new StandInServer().Start(port);
            Console.WriteLine($"stand-in listening on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            Load();
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener?.Close();
        }

        private void Load()
        {
            var asm = typeof(StandInServer).Assembly;
            using (var r = new StreamReader(asm.GetManifestResourceStream("data.json")))
                data = JObject.Parse(r.ReadToEnd());
            using (var r = new StreamReader(asm.GetManifestResourceStream("passport_private_key.pem")))
            {
                object key = new PemReader(r).ReadObject();
                passportKey = key is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)key;
            }
            stocks = data["stocks"].ToObject<List<Stock>>().ToDictionary(s => s.code);
            dealers = data["dealers"].ToObject<List<Dealer>>();
            positions = data["positions"].ToObject<List<Position>>();
            orders = data["orders"].ToObject<List<Order>>();
            JToken h = data["history"];
            orders.AddRange(Generate(h));
            for (int i = 0; i < orders.Count; i++)
            {
                Order o = orders[i];
                o.Date = today.AddDays(o.day);
                o.Fee = Math.Round(o.Amount * (decimal)h["feeRate"], 2);
                o.entrustNo = o.Date.ToString("yyMMdd") + i.ToString("D6");
            }
        }

        /// <summary>Fully filled deals of each dealer on each weekday of the last history.days days.</summary>
        private IEnumerable<Order> Generate(JToken h)
        {
            int[] lots = h["lots"].ToObject<int[]>();
            decimal swing = (decimal)h["priceSwing"], low = (decimal)h["pnlLow"], high = (decimal)h["pnlHigh"];
            Stock[] list = stocks.Values.ToArray();
            for (int back = 1; back <= (int)h["days"]; back++)
            {
                DateTime date = today.AddDays(-back);
                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday) continue;
                foreach (Dealer d in dealers)
                {
                    var rnd = new Random((int)h["seed"] ^ (date.Year * 10000 + date.Month * 100 + date.Day) * 31 ^ d.id);
                    for (int n = rnd.Next((int)h["maxDealsPerDay"] + 1); n > 0; n--)
                    {
                        Stock s = list[rnd.Next(list.Length)];
                        bool sell = rnd.Next(2) == 1;
                        int qty = lots[rnd.Next(lots.Length)];
                        decimal price = Math.Round(s.price * (1 + swing * (decimal)(rnd.NextDouble() * 2 - 1)), 2);
                        int minute = rnd.Next(330);
                        TimeSpan at = TimeSpan.FromMinutes(570 + minute + (minute >= 150 ? 60 : 0)); // 09:30-12:00, 13:00-16:00
                        yield return new Order
                        {
                            day = -back, dealer = d.id, stock = s.code, side = sell ? "卖出" : "买入", qty = qty, filled = qty, status = 5,
                            price = price, dealPrice = price, time = at.ToString(@"hh\:mm\:ss"),
                            updateTime = at.Add(TimeSpan.FromSeconds(1 + rnd.Next(60))).ToString(@"hh\:mm\:ss"),
                            pnl = sell ? Math.Round(qty * price * (low + (high - low) * (decimal)rnd.NextDouble()), 2) : 0
                        };
                    }
                }
            }
        }

        private void Serve()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string answer;
                try { answer = Answer(ctx.Request).ToString(Formatting.None); }
                catch (Exception e) { answer = new JObject { ["success"] = false, ["message"] = e.Message }.ToString(Formatting.None); }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private JObject Answer(HttpListenerRequest req)
        {
            string path = req.Url.AbsolutePath.TrimEnd('/');
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            var query = Pairs(req.Url.Query.TrimStart('?'));
            if (path.EndsWith("/passport/login")) return Passport(body);
            if (path.EndsWith("/trade/login")) return TradeLogin(Pairs(body));
            if (path.EndsWith("/loginmonitor")) return Monitor(req.HttpMethod == "POST", req.HttpMethod == "POST" ? Pairs(body) : query);
            int api = path.IndexOf("/api/");
            if (api < 0) return new JObject { ["success"] = false, ["message"] = "unknown path " + path };
            string account = tokenOf.FirstOrDefault(t => t.Value == req.Headers["x-access-token"]).Key;
            if (account == null) return new JObject { ["success"] = false, ["errorCode"] = 401 };
            JToken model = Api(path.Substring(api + 5), query, account);
            if (model == null) return new JObject { ["success"] = false, ["message"] = "unknown path " + path };
            // The client's mappers read paged data from "page" or "model": both are sent.
            return new JObject { ["success"] = true, ["model"] = model, ["page"] = model.DeepClone() };
        }

        /// <summary>a=b&amp;c=d, as the client sends it (not form-encoded); a leading &amp; is allowed.</summary>
        private static Dictionary<string, string> Pairs(string text)
        {
            var pairs = new Dictionary<string, string>();
            foreach (string p in text.Split('&'))
            {
                int i = p.IndexOf('=');
                if (i > 0) pairs[p.Substring(0, i)] = Uri.UnescapeDataString(p.Substring(i + 1));
            }
            return pairs;
        }

        private static string Q(Dictionary<string, string> q, string key) => q.TryGetValue(key, out string v) ? v : "";

        private static int Int(Dictionary<string, string> q, string key, int otherwise) => int.TryParse(Q(q, key), out int v) && v > 0 ? v : otherwise;

        private JToken Boss(string account) => data["bosses"].FirstOrDefault(b => (string)b["account"] == account);

        #region logins

        private JObject Passport(string body)
        {
            // base=...&buzz={json}&format=json&sign=...; the encrypted password has its '+' sent as spaces.
            int from = body.IndexOf("&buzz=") + 6, to = body.IndexOf("&format=");
            JObject buzz = JObject.Parse(body.Substring(from, to - from));
            JToken boss = Boss((string)buzz["account"]);
            string password;
            try { password = Decrypt(((string)buzz["password"]).Replace(' ', '+')); }
            catch (Exception) { password = null; }
            if (boss == null || password != (string)boss["password"])
                return new JObject { ["ro"] = new JObject { ["respCode"] = "1001", ["respMsg"] = "账号或密码错误" } };
            return new JObject
            {
                ["sid"] = Guid.NewGuid().ToString("N"),
                ["member"] = new JObject { ["lv2"] = 0, ["stockAccount"] = "" },
                ["ro"] = new JObject { ["respCode"] = "0000", ["respMsg"] = "成功" }
            };
        }

        /// <summary>RSA PKCS#1 v1.5, block by block, as Rsa.RSAEncrypt writes it.</summary>
        private string Decrypt(string base64)
        {
            byte[] all = Convert.FromBase64String(base64);
            var rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(false, passportKey);
            int size = rsa.GetInputBlockSize();
            var plain = new MemoryStream();
            for (int i = 0; i < all.Length; i += size)
            {
                byte[] block = rsa.ProcessBlock(all, i, Math.Min(size, all.Length - i));
                plain.Write(block, 0, block.Length);
            }
            return Encoding.UTF8.GetString(plain.ToArray());
        }

        private JObject TradeLogin(Dictionary<string, string> form)
        {
            JToken boss = Boss(Q(form, "loginAccount"));
            string md5 = boss == null ? null : string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes((string)boss["password"])).Select(b => b.ToString("x2")));
            if (md5 == null || !md5.Equals(Q(form, "loginPassWord"), StringComparison.OrdinalIgnoreCase))
                return new JObject { ["success"] = false, ["message"] = "账号或密码错误" };
            string token = Guid.NewGuid().ToString("N");
            tokenOf[(string)boss["account"]] = token;
            return new JObject { ["success"] = true, ["model"] = new JObject { ["token"] = token, ["role"] = (int)boss["role"] } };
        }

        private JObject Monitor(bool report, Dictionary<string, string> form)
        {
            if (report)
            {
                monitorLogins.Add(Q(form, "account"));
                return new JObject { ["code"] = 0, ["loginId"] = monitorLogins.Count.ToString() };
            }
            int i = Int(form, "loginId", 0) - 1;
            bool replaced = i >= 0 && i < monitorLogins.Count && monitorLogins.LastIndexOf(monitorLogins[i]) != i;
            return new JObject { ["code"] = replaced ? 104 : 0 };
        }

        #endregion

        #region boss API

        private JToken Api(string name, Dictionary<string, string> q, string account)
        {
            JToken boss = Boss(account);
            List<Dealer> mine = dealers.Where(d => d.boss == account).ToList();
            var ids = new HashSet<int>(mine.Select(d => d.id));
            List<Position> pos = positions.Where(p => ids.Contains(p.dealer)).ToList();
            List<Order> deals = orders.Where(o => ids.Contains(o.dealer) && o.filled > 0).ToList();
            List<Order> todays = deals.Where(o => o.Date == today).ToList();
            List<Order> month = deals.Where(o => o.Date.Year == today.Year && o.Date.Month == today.Month).ToList();
            // day / yearMonth / year of the query; an empty one does not filter.
            List<Order> range = deals.Where(o => (Q(q, "day") == "" || o.Date.ToString("yyyy-MM-dd") == Q(q, "day"))
                && (Q(q, "yearMonth") == "" || o.Date.ToString("yyyy-MM") == Q(q, "yearMonth"))
                && (Q(q, "year") == "" || o.Date.Year.ToString() == Q(q, "year"))).ToList();
            decimal allocated = mine.Sum(d => d.balance);
            decimal asset = (decimal)boss["assetBalance"] + pos.Sum(Profit);
            switch (name)
            {
                case "accountbusiness":
                    return new JObject
                    {
                        ["channelCode"] = Q(q, "channelCode"), ["dayNetProfit"] = todays.Sum(o => o.Net), ["tradingCount"] = todays.Count,
                        ["tradingAmount"] = todays.Sum(o => o.Amount), ["monthProfitAndLoss"] = month.Sum(o => o.Net),
                        ["monthTradingCount"] = month.Count, ["monthTradingAmount"] = month.Sum(o => o.Amount)
                    };
                case "bossfundingoverview":
                    return new JObject
                    {
                        ["totalBalance"] = (decimal)boss["buyingPower"], ["enableBalance"] = (decimal)boss["buyingPower"] - allocated,
                        ["assetBalance"] = asset, ["allocatedBalance"] = allocated.ToString()
                    };
                case "dealerinfolist":
                    return Paged(mine.Select(d => DealerInfo(d, pos.Where(p => p.dealer == d.id), todays.Where(o => o.dealer == d.id))), q);
                case "dealerdetaildataanalysis":
                    return DealerAnalysis(deals.Where(o => o.dealer == Int(q, "dealerAccountId", 0)).ToList(), Int(q, "flag", 7));
                case "todaydealertrade":
                    return Paged(mine.Select(d => TodayTrade(d, pos.Where(p => p.dealer == d.id).ToList(), todays.Where(o => o.dealer == d.id).ToList())), q);
                case "dealerPositionWithoutDealerId":
                    return new JArray(pos.Select(p => new JObject
                    {
                        ["dealerAccountId"] = p.dealer, ["stockCode"] = p.stock, ["stockName"] = stocks[p.stock].name, ["longQty"] = p.qty,
                        ["costPrice"] = p.cost.ToString(), ["deliverPrice"] = p.cost, ["newPrice"] = stocks[p.stock].price, ["costValue"] = p.cost * p.qty,
                        ["marketValue"] = Value(p), ["positionProfit"] = Profit(p), ["dealerDeliverFee"] = Fee(todays, p)
                    }));
                case "todaytradeoverview":
                    int traders = Math.Max(1, todays.Select(o => o.dealer).Distinct().Count());
                    return new JObject
                    {
                        ["channelCode"] = Q(q, "channelCode"), ["bossAccountId"] = data["bosses"].ToList().IndexOf(boss) + 1, ["haveDealerCount"] = mine.Count,
                        ["allocatedBalance"] = allocated, ["assetBalance"] = asset, ["dayNetProfit"] = todays.Sum(o => o.Net),
                        ["tradingCount"] = todays.Count, ["tradingAmount"] = todays.Sum(o => o.Amount),
                        ["averageTradeCount"] = todays.Count / traders, ["averageTradeAmount"] = todays.Sum(o => o.Amount) / traders,
                        ["monthProfitAndLoss"] = month.Sum(o => o.Net), ["monthTradingCount"] = month.Count, ["monthTradingAmount"] = month.Sum(o => o.Amount)
                    };
                case "positionmanageData":
                    return new JArray(pos.GroupBy(p => new { p.stock, longs = p.qty > 0 }).Select(g => new JObject
                    {
                        ["stockCode"] = g.Key.stock, ["stockName"] = stocks[g.Key.stock].name, ["dealerAccountId"] = string.Join(",", g.Select(p => p.dealer)),
                        ["longQty"] = g.Sum(p => p.qty), ["deliverPrice"] = Math.Round(g.Sum(p => p.cost * p.qty) / g.Sum(p => p.qty), 3),
                        ["positionCost"] = g.Sum(p => p.cost * p.qty), ["costValue"] = g.Sum(Value), ["positionProfit"] = g.Sum(Profit),
                        ["dealerDeliverFee"] = g.Sum(p => Fee(todays, p))
                    }));
                case "positionManageWithoutStockCode":
                    return new JArray(pos.Select(p => new JObject
                    {
                        ["dealerBasicInfo"] = mine.First(d => d.id == p.dealer).Basic, ["stockCode"] = p.stock, ["stockName"] = stocks[p.stock].name,
                        ["longQty"] = p.qty, ["deliverPrice"] = p.cost, ["positionCost"] = p.cost * p.qty, ["costValue"] = Value(p),
                        ["positionProfit"] = Profit(p), ["dealerDeliverFee"] = Fee(todays, p)
                    }));
                case "findorderdata":
                    var codes = Q(q, "filterEntrustStatus").Split(',');
                    return Paged(orders.Where(o => o.Date == today && (Q(q, "dealerId") == "" ? ids.Contains(o.dealer) : o.dealer.ToString() == Q(q, "dealerId"))
                        && (codes[0] == "" || codes.Contains(o.status.ToString()))).OrderByDescending(o => o.time).Select(OrderRow), q);
                case "ExportOrderDataWithoutPage":
                    return new JArray(todays.Select(OrderRow));
                case "queryhistory":
                    List<JObject> days = Days(range).ToList();
                    return new JObject { ["dayNetProfitAndLoss"] = new JObject { ["dayNetProfit"] = new JArray(days) }, ["monthNetProfitAndLoss"] = range.Sum(o => o.Net) };
                case "queryYearHistory":
                    int year = Int(q, "year", today.Year);
                    return new JObject
                    {
                        ["dataList"] = new JArray(Enumerable.Range(1, 12).Select(m => DateValue(new DateTime(year, m, 1), range.Where(o => o.Date.Month == m).Sum(o => o.Net)))),
                        ["yearTotalDayNetProfit"] = range.Sum(o => o.Net)
                    };
                case "queryhistorydetail":
                case "queryMonthHistoryTotalView":
                    int dealersOf = Math.Max(1, range.Select(o => o.dealer).Distinct().Count());
                    return new JObject
                    {
                        ["deliverQty"] = range.Count, ["deliverBalance"] = range.Sum(o => o.Amount), ["totalFee"] = range.Sum(o => o.Fee),
                        ["dayNetProfitAndLoss"] = range.Sum(o => o.Net), ["averageDeliverQty"] = range.Count / dealersOf,
                        ["averageDeliverAmount"] = (int)(range.Sum(o => o.Amount) / dealersOf), ["averageDeliverProfitAndLoss"] = Math.Round(range.Sum(o => o.Net) / dealersOf, 2)
                    };
                case "stockdetail":
                case "monthStockDetail":
                    decimal total = range.Sum(o => o.Net);
                    return Paged(range.GroupBy(o => o.stock).OrderBy(g => g.Key).Select(g => new JObject
                    {
                        ["stockCode"] = g.Key, ["stockName"] = stocks[g.Key].name, ["deliverQty"] = g.Count().ToString(), ["deliverAmount"] = g.Sum(o => o.Amount).ToString(),
                        ["inDeliverBalance"] = g.Where(o => o.side == "买入").Sum(o => o.Amount).ToString(), ["inDeliverFee"] = g.Where(o => o.side == "买入").Sum(o => o.Fee).ToString(),
                        ["outDeliverBalance"] = g.Where(o => o.side == "卖出").Sum(o => o.Amount).ToString(), ["outDeliverFee"] = g.Where(o => o.side == "卖出").Sum(o => o.Fee).ToString(),
                        ["dayClosePositionProfit"] = g.Sum(o => o.pnl).ToString(), ["profitAndLoss"] = g.Sum(o => o.Net).ToString(),
                        ["averageProfitAndLoss"] = Math.Round(g.Sum(o => o.Net) / g.Select(o => o.Date).Distinct().Count(), 2).ToString(),
                        ["revenueProportion"] = (total == 0 ? 0 : Math.Round(g.Sum(o => o.Net) * 100 / total, 2)).ToString(),
                        ["dayMarketValue"] = pos.Where(p => p.stock == g.Key).Sum(Value).ToString(),
                        ["prevMarketValue"] = pos.Where(p => p.stock == g.Key).Sum(p => p.qty * stocks[p.stock].prev).ToString()
                    }), q);
                case "alldealerdetail":
                case "queryAllDealerMonthDetail":
                    return Paged(range.GroupBy(o => o.dealer).OrderBy(g => g.Key).Select(g => new JObject
                    {
                        ["dealerAccountId"] = g.Key, ["dealerBasicInfo"] = mine.First(d => d.id == g.Key).Basic, ["dayNetProfit"] = g.Sum(o => o.Net),
                        ["dealerTradingCount"] = g.Count(), ["dealerTradingAmount"] = (int)g.Sum(o => o.Amount),
                        ["averageProfitAndLoss"] = Math.Round(g.Sum(o => o.Net) / g.Select(o => o.Date).Distinct().Count(), 2),
                        ["totalRateOfProfit"] = Math.Round(g.Sum(o => o.Net) * 100 / g.Sum(o => o.Amount), 2)
                    }), q);
                case "dealdetail":
                    return Paged(range.OrderBy(o => o.Date).ThenBy(o => o.updateTime).Select(OrderRow), q);
                case "ExportDealDetail":
                case "exportMonthDealDetail":
                    return new JArray(range.OrderBy(o => o.Date).ThenBy(o => o.updateTime).Select(OrderRow));
            }
            return null;
        }

        private JObject Paged(IEnumerable<JObject> items, Dictionary<string, string> q)
        {
            List<JObject> all = items.ToList();
            int pageNo = Int(q, "pageNo", 1), pageSize = Int(q, "pageSize", 20);
            return new JObject
            {
                ["pageNo"] = pageNo, ["pageSize"] = pageSize, ["totalCount"] = all.Count,
                ["totalPages"] = Math.Max(1, (all.Count + pageSize - 1) / pageSize),
                ["dataList"] = new JArray(all.Skip((pageNo - 1) * pageSize).Take(pageSize))
            };
        }

        private decimal Value(Position p) => p.qty * stocks[p.stock].price;

        private decimal Profit(Position p) => (stocks[p.stock].price - p.cost) * p.qty;

        private static decimal Fee(List<Order> todays, Position p) => todays.Where(o => o.dealer == p.dealer && o.stock == p.stock).Sum(o => o.Fee);

        private static JObject DateValue(DateTime date, decimal value) => new JObject { ["date"] = date.ToString("yyyy-MM-dd"), ["valueAtDate"] = value };

        /// <summary>Net P&amp;L of each weekday (and today) on which the deals fall, in date order.</summary>
        private IEnumerable<JObject> Days(List<Order> deals)
        {
            return deals.GroupBy(o => o.Date).OrderBy(g => g.Key).Select(g => DateValue(g.Key, g.Sum(o => o.Net)));
        }

        private JObject DealerInfo(Dealer d, IEnumerable<Position> pos, IEnumerable<Order> todays)
        {
            decimal cash = d.balance - pos.Sum(p => p.cost * p.qty) + todays.Sum(o => o.Net);
            decimal value = pos.Sum(Value);
            return new JObject
            {
                ["dealerAccountId"] = d.id, ["dealerBasicInfo"] = d.Basic, ["AliasAccount"] = d.Basic, ["accountStatus"] = d.status, ["tradeStatus"] = d.trade,
                ["dealerTotalBalance"] = d.balance, ["dealerAssetBalance"] = cash + value, ["marketValue"] = value,
                ["dayProfit"] = pos.Sum(p => (stocks[p.stock].price - stocks[p.stock].prev) * p.qty), ["enableBalance"] = cash.ToString(), ["frozenBalance"] = "0",
                ["dayClosePositionProfit"] = todays.Sum(o => o.Net).ToString(), ["preDayMarketValue"] = pos.Sum(p => p.qty * stocks[p.stock].prev).ToString()
            };
        }

        private JObject TodayTrade(Dealer d, List<Position> pos, List<Order> todays)
        {
            return new JObject
            {
                ["dealerAccountId"] = d.id, ["dealerBasicInfo"] = d.Basic, ["belongToBossId"] = d.boss, ["dayNetProfit"] = todays.Sum(o => o.Net),
                ["dealerTotalFee"] = todays.Sum(o => o.Fee), ["dealerTradingCount"] = todays.Count, ["dealerTradingAmount"] = (int)todays.Sum(o => o.Amount),
                ["positionProfit"] = pos.Sum(Profit), ["marketValue"] = pos.Sum(Value),
                ["dayProfit"] = pos.Sum(p => (stocks[p.stock].price - stocks[p.stock].prev) * p.qty)
            };
        }

        /// <summary>
        /// The chart series over the last flag days: one point per trading day (weekdays and today);
        /// empty series for a dealer with no trades (not one of the boss's dealers, or none yet).
        /// </summary>
        private JArray DealerAnalysis(List<Order> deals, int flag)
        {
            List<DateTime> days = Enumerable.Range(0, flag).Select(i => today.AddDays(i + 1 - flag))
                .Where(d => d == today || (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)).ToList();
            List<Order> inRange = deals.Where(o => o.Date >= days[0]).ToList();
            decimal net = inRange.Sum(o => o.Net);
            List<DateTime> points = deals.Count == 0 ? new List<DateTime>() : days;
            return new JArray(
                new JObject { ["dayNetProfit"] = new JArray(points.Select(d => DateValue(d, inRange.Where(o => o.Date == d).Sum(o => o.Net)))) },
                new JObject { ["deliverQty"] = new JArray(points.Select(d => DateValue(d, inRange.Count(o => o.Date == d)))) },
                new JObject { ["deliverBalance"] = new JArray(points.Select(d => DateValue(d, inRange.Where(o => o.Date == d).Sum(o => o.Amount)))) },
                new JObject
                {
                    ["dealerDetail"] = new JObject
                    {
                        ["beginTime"] = days[0].ToString("yyyy-MM-dd"), ["totalDays"] = days.Count, ["dealerTradingCount"] = inRange.Count,
                        ["dealerTradingAmount"] = (int)inRange.Sum(o => o.Amount), ["dealerHistoryTotalProfitLoss"] = net,
                        ["averageProfitAndLoss"] = Math.Round(net / days.Count, 2),
                        ["totalRateOfProfit"] = Math.Round((decimal)days.Count(d => inRange.Where(o => o.Date == d).Sum(o => o.Net) > 0) / days.Count, 4)
                    }
                });
        }

        private JObject OrderRow(Order o)
        {
            Dealer d = dealers.First(x => x.id == o.dealer);
            string at(string time) => o.Date.ToString("yyyy-MM-dd ") + time;
            return new JObject
            {
                ["dealerAccountId"] = d.id, ["dealerLoginAccount"] = d.account, ["dealerName"] = d.alias, ["entrustNo"] = o.entrustNo,
                ["stockCode"] = o.stock, ["stockName"] = stocks[o.stock].name, ["side"] = o.side, ["orderType"] = "限价单",
                ["status"] = (string)data["statusText"][o.status.ToString()], ["entrustQty"] = o.qty, ["entrustPrice"] = o.price,
                ["totalAmount"] = o.qty * o.price, ["entrustTime"] = at(o.time), ["modifyTime"] = at(o.updateTime ?? o.time),
                ["deliverQty"] = o.filled, ["deliverPrice"] = o.dealPrice, ["deliverBalance"] = o.Amount, ["totalFee"] = o.Fee,
                ["deliverTime"] = o.filled > 0 ? at(o.updateTime) : null
            };
        }

        #endregion
    }
}
