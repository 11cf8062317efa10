/*
 * Holds token=value pairs in memory and reads or writes them as text lines. The list keeps
 * first-set order and the table the latest value, and all setters and FileLoad go through the
 * string TokenSet, so FileSave writes each token once, in first-set order.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;

namespace LibInit {
    // 「トークン=値」の行で記録するファイルを管理
    public class InitFile {
        // トークンを設定した順に保持
        protected ArrayList tokens;

        // トークンの値を保持
        protected Hashtable values;

        // インスタンスを初期化する
        public InitFile() {
            tokens = new ArrayList();
            values = new Hashtable();
        }

        // ファイルからトークンを読み込む
        public void FileLoad(string name) {
            // Tokens already held are kept, so loaded lines add to them or overwrite their values,
            // and a repeated token keeps its first position.
            string[] lines = File.ReadAllLines(name);
            for (int i = 0, j = lines.Length; i < j; ++i) {
                int n = lines[i].IndexOf('=');
                // A line without '=' or starting with '=' is skipped; only the first '=' splits,
                // so "A=b=c" sets A to "b=c".
                if (n > 0) {
                    TokenSet(lines[i].Substring(0, n), lines[i].Substring(n + 1));
                }
            }
        }

        // ファイルにトークンを書き込む
        public void FileSave(string name) {
            StreamWriter writer = new StreamWriter(name);
            foreach (string token in tokens) {
                writer.WriteLine(token + "=" + values[token]);
            }
            writer.Close();
        }

        // トークンがあるかを返す
        public bool Exists(string token) {
            return values.ContainsKey(token);
        }

        // トークンの日時を返す
        public DateTime GetDateTime(string token) {
            // A missing token yields null, which DateTime.Parse rejects; the invariant culture
            // matches the "s" text written by the DateTime setter.
            return DateTime.Parse((string)values[token], CultureInfo.InvariantCulture);
        }

        // トークンをすべて削除する
        public void TokenClear() {
            tokens.Clear();
            values.Clear();
        }

        // トークンに日時を設定する
        public void TokenSet(string token, DateTime value) {
            TokenSet(token, value.ToString("s", CultureInfo.InvariantCulture));
        }

        // トークンに整数を設定する
        public void TokenSet(string token, int value) {
            TokenSet(token, value.ToString(CultureInfo.InvariantCulture));
        }

        // トークンに文字列を設定する
        protected void TokenSet(string token, string value) {
            // Only a new token is appended to the order list, so setting it again changes its
            // value but not its position.
            if (!values.ContainsKey(token)) {
                tokens.Add(token);
            }
            values[token] = value;
        }
    }
}
