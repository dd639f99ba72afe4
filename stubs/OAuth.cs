// Stand-in for DevDefined.OAuth, an OAuth 1.0a consumer library that no registry serves (the build
// the add-on was written against also carries TokenBase.YahooGUID). Own code, with only the members
// the add-on calls: it signs requests as RFC 5849 sets out (nonce, timestamp, signature base
// string, HMAC-SHA1 or PLAINTEXT), sends them through HttpWebRequest with the Authorization header,
// and reads the token replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using DevDefined.OAuth.Framework;

namespace DevDefined.OAuth.Framework
{
    public interface IToken
    {
        string Token { get; set; }
        string TokenSecret { get; set; }
    }

    public class TokenBase : IToken
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }

        /// <summary>The xoauth_yahoo_guid of Yahoo's access-token reply.</summary>
        public string YahooGUID { get; set; }
    }

    /// <summary>Thrown when the provider refuses a request.</summary>
    public class OAuthException : Exception
    {
        public OAuthException(string message) : base(message)
        {
        }
    }
}

namespace DevDefined.OAuth.Consumer
{
    public class OAuthConsumerContext
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }

        /// <summary>"HMAC-SHA1" or "PLAINTEXT".</summary>
        public string SignatureMethod { get; set; }
    }

    public interface IConsumerRequest
    {
        IConsumerRequest Get();
        IConsumerRequest ForUrl(string url);
    }

    public interface IOAuthSession
    {
        IToken GetRequestToken();
        string GetUserAuthorizationUrlForToken(IToken token, string callbackUrl);
        IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verificationCode);
        IConsumerRequest Request();
    }

    public class OAuthSession : IOAuthSession
    {
        private readonly OAuthConsumerContext _context;
        private readonly string _requestTokenUrl;
        private readonly string _userAuthorizeUrl;
        private readonly string _accessTokenUrl;
        private readonly List<KeyValuePair<string, string>> _queryParameters = new List<KeyValuePair<string, string>>();
        private IToken _accessToken;

        public OAuthSession(OAuthConsumerContext consumerContext, string requestTokenUrl, string userAuthorizeUrl, string accessTokenUrl)
        {
            _context = consumerContext;
            _requestTokenUrl = requestTokenUrl;
            _userAuthorizeUrl = userAuthorizeUrl;
            _accessTokenUrl = accessTokenUrl;
        }

        /// <summary>The properties of the object become extra query parameters of the token requests.</summary>
        public OAuthSession WithQueryParameters(object parameters)
        {
            foreach (var property in parameters.GetType().GetProperties())
            {
                _queryParameters.Add(new KeyValuePair<string, string>(property.Name, Convert.ToString(property.GetValue(parameters, null))));
            }
            return this;
        }

        public IToken GetRequestToken()
        {
            var oauth = new Dictionary<string, string> { { "oauth_callback", "oob" } };
            return ReadToken(Send("GET", AddQuery(_requestTokenUrl, _queryParameters), oauth, null));
        }

        public string GetUserAuthorizationUrlForToken(IToken token, string callbackUrl)
        {
            var query = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("oauth_token", token.Token) };
            if (!string.IsNullOrEmpty(callbackUrl))
                query.Add(new KeyValuePair<string, string>("oauth_callback", callbackUrl));
            return AddQuery(_userAuthorizeUrl, query);
        }

        public IToken ExchangeRequestTokenForAccessToken(IToken requestToken, string verificationCode)
        {
            var oauth = new Dictionary<string, string> { { "oauth_verifier", verificationCode } };
            _accessToken = ReadToken(Send("GET", AddQuery(_accessTokenUrl, _queryParameters), oauth, requestToken));
            return _accessToken;
        }

        public IConsumerRequest Request()
        {
            return new ConsumerRequest(this);
        }

        private class ConsumerRequest : IConsumerRequest
        {
            private readonly OAuthSession _session;
            private string _method = "GET";
            private string _url;

            public ConsumerRequest(OAuthSession session)
            {
                _session = session;
            }

            public IConsumerRequest Get()
            {
                _method = "GET";
                return this;
            }

            public IConsumerRequest ForUrl(string url)
            {
                _url = url;
                return this;
            }

            /// <summary>Sends the request, signed with the access token, and gives the response body.</summary>
            public override string ToString()
            {
                return _session.Send(_method, _url, new Dictionary<string, string>(), _session._accessToken);
            }
        }

        private static string AddQuery(string url, IEnumerable<KeyValuePair<string, string>> query)
        {
            string pairs = string.Join("&", query.Select(p => Encode(p.Key) + "=" + Encode(p.Value)));
            if (pairs.Length == 0)
                return url;
            return url + (url.Contains("?") ? "&" : "?") + pairs;
        }

        private static IToken ReadToken(string body)
        {
            var reply = ParseForm(body);
            string token;
            if (!reply.TryGetValue("oauth_token", out token))
                throw new OAuthException("No oauth_token in the reply: " + body);
            string secret, guid;
            reply.TryGetValue("oauth_token_secret", out secret);
            reply.TryGetValue("xoauth_yahoo_guid", out guid);
            return new TokenBase { Token = token, TokenSecret = secret, YahooGUID = guid };
        }

        internal static Dictionary<string, string> ParseForm(string body)
        {
            var values = new Dictionary<string, string>();
            foreach (string pair in (body ?? "").Trim().Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                values[Uri.UnescapeDataString(name.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return values;
        }

        private string Send(string method, string url, Dictionary<string, string> extra, IToken token)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Headers[HttpRequestHeader.Authorization] = AuthorizationHeader(method, url, extra, token,
                Guid.NewGuid().ToString("N"), ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString());
            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException e)
            {
                if (e.Response == null)
                    throw;
                using (var reader = new StreamReader(e.Response.GetResponseStream()))
                {
                    throw new OAuthException(((HttpWebResponse)e.Response).StatusCode + ": " + reader.ReadToEnd());
                }
            }
        }

        /// <summary>The Authorization header of a request: its oauth_ parameters and their signature.</summary>
        internal string AuthorizationHeader(string method, string url, Dictionary<string, string> extra, IToken token, string nonce, string timestamp)
        {
            var oauth = new Dictionary<string, string>(extra)
            {
                { "oauth_consumer_key", _context.ConsumerKey },
                { "oauth_nonce", nonce },
                { "oauth_signature_method", _context.SignatureMethod },
                { "oauth_timestamp", timestamp },
                { "oauth_version", "1.0" }
            };
            if (token != null)
                oauth["oauth_token"] = token.Token;
            oauth["oauth_signature"] = Sign(method, url, oauth, token == null ? null : token.TokenSecret);
            return "OAuth " + string.Join(", ", oauth.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
        }

        private string Sign(string method, string url, Dictionary<string, string> oauth, string tokenSecret)
        {
            string key = Encode(_context.ConsumerSecret) + "&" + Encode(tokenSecret);
            if (string.Equals(_context.SignatureMethod, "PLAINTEXT", StringComparison.OrdinalIgnoreCase))
                return key;
            // This stub signs only with HMAC-SHA1 and PLAINTEXT, and any other method throws here;
            // DevDefined.OAuth also supports RSA-SHA1 signing.
            if (!string.Equals(_context.SignatureMethod, "HMAC-SHA1", StringComparison.OrdinalIgnoreCase))
                throw new OAuthException("Unsupported signature method " + _context.SignatureMethod);

            // RFC 5849 3.4.1: the method, the base URL and the sorted, encoded parameters.
            var uri = new Uri(url);
            var parameters = new List<KeyValuePair<string, string>>(oauth);
            parameters.AddRange(ParseForm(uri.Query.TrimStart('?')));
            string normalized = string.Join("&", parameters
                .Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));
            string baseUrl = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant()
                + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            string baseString = method.ToUpperInvariant() + "&" + Encode(baseUrl) + "&" + Encode(normalized);
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
            }
        }

        /// <summary>RFC 3986 percent-encoding: all but the unreserved characters.</summary>
        private static string Encode(string value)
        {
            var encoded = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                    encoded.Append(c);
                else
                    encoded.Append('%').Append(b.ToString("X2"));
            }
            return encoded.ToString();
        }
    }
}
