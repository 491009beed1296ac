-- 替身：后台 Oracle 数据库的替身（MariaDB，Oracle 模式）。客户端 SQL 读到的表和列，加上少量种子数据。
SET sql_mode=ORACLE;
SET NAMES utf8mb4;

CREATE USER IF NOT EXISTS 'linesetting'@'127.0.0.1' IDENTIFIED BY 'linesetting';
CREATE USER IF NOT EXISTS 'linesetting'@'localhost' IDENTIFIED BY 'linesetting';
GRANT ALL PRIVILEGES ON linesetting.* TO 'linesetting'@'127.0.0.1';
GRANT ALL PRIVILEGES ON linesetting.* TO 'linesetting'@'localhost';

DELIMITER //
CREATE FUNCTION nlssort(s VARCHAR2, p VARCHAR2) RETURN VARCHAR2 AS BEGIN RETURN s; END;
//
DELIMITER ;

CREATE TABLE t_service_provider (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200) NOT NULL,
  address VARCHAR2(500),
  contact VARCHAR2(100),
  phone VARCHAR2(100),
  account VARCHAR2(100),
  password VARCHAR2(100),
  website VARCHAR2(500),
  cooperation_status INT,
  discount NUMBER(12,4),
  memo VARCHAR2(1000),
  status INT
);

CREATE TABLE t_service_provider_transaction (
  id INT AUTO_INCREMENT PRIMARY KEY,
  service_provider_id INT NOT NULL,
  amount NUMBER(14,2),
  memo VARCHAR2(1000),
  reference_no VARCHAR2(100),
  system_account VARCHAR2(200),
  other_account VARCHAR2(200),
  transfer_date DATE,
  create_user VARCHAR2(100),
  create_date DATE
);

CREATE TABLE t_service_type (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200) NOT NULL,
  memo VARCHAR2(1000),
  api_code VARCHAR2(100),
  api_config VARCHAR2(2000),
  service_provider_id INT,
  cost_price_path VARCHAR2(500),
  price_check INT,
  price_id INT,
  status INT,
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_cost_config (
  id INT AUTO_INCREMENT PRIMARY KEY,
  service_type_id INT NOT NULL,
  name VARCHAR2(200) NOT NULL,
  type INT NOT NULL,
  price_id INT,
  cost_formula VARCHAR2(2000)
);

-- type：1 价格表，2 供应商成本价
CREATE TABLE t_price (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200) NOT NULL,
  type INT,
  customs_fee NUMBER(14,4),
  fuel_fee NUMBER(14,4),
  pick_fee NUMBER(14,4),
  ship_fee NUMBER(14,4),
  pack_fee NUMBER(14,4),
  check_fee NUMBER(14,4),
  other_fee NUMBER(14,4),
  remote_fee VARCHAR2(2000),
  tariff_fee VARCHAR2(2000),
  non_standard_fee VARCHAR2(2000),
  discount NUMBER(12,4),
  status INT,
  memo VARCHAR2(1000),
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_area (
  id INT AUTO_INCREMENT PRIMARY KEY,
  price_id INT NOT NULL,
  name VARCHAR2(200) NOT NULL,
  area_id INT,
  status INT,
  charged_mark VARCHAR2(50),
  estimated_time VARCHAR2(100),
  weight_limit NUMBER(14,4),
  length_limit NUMBER(14,4),
  volume_limit NUMBER(14,4),
  description VARCHAR2(1000),
  volumetric_method INT,
  discount NUMBER(12,4)
);

CREATE TABLE t_des (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200) NOT NULL,
  code VARCHAR2(20),
  alias VARCHAR2(200),
  postcode_expression VARCHAR2(500),
  phone_expression VARCHAR2(500),
  status INT
);

CREATE TABLE t_tracking_map (
  id INT AUTO_INCREMENT PRIMARY KEY,
  tracking_network VARCHAR2(100),
  tracking_code VARCHAR2(100),
  match_expression VARCHAR2(1000),
  variable_expression VARCHAR2(1000),
  local_info VARCHAR2(1000),
  standard_info VARCHAR2(1000),
  tracking_status INT,
  status INT,
  memo VARCHAR2(1000),
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_tracking_config (
  id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR2(100),
  name VARCHAR2(200),
  alias VARCHAR2(200),
  tracking_status INT,
  create_date DATE
);

-- 已接入的跟踪网络和网址（/data/config/tracking/network）
CREATE TABLE t_tracking_network (
  name VARCHAR2(100) PRIMARY KEY,
  website VARCHAR2(500)
);

-- 已接入物流商的接口和连接参数名，逗号分隔（/data/config/privder/api）
CREATE TABLE t_provider_api (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(100) NOT NULL,
  properties VARCHAR2(1000)
);

CREATE TABLE t_config (
  `key` VARCHAR2(100) PRIMARY KEY,
  value VARCHAR2(1000)
);

CREATE TABLE t_role (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200),
  description VARCHAR2(1000),
  permission VARCHAR2(4000),
  status INT,
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_organization (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200),
  alias VARCHAR2(200),
  type INT,
  address VARCHAR2(500),
  contact VARCHAR2(100),
  phone VARCHAR2(100),
  status INT,
  memo VARCHAR2(1000),
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_express_model (
  id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR2(100),
  name VARCHAR2(200),
  service_type_id INT,
  tracking_network VARCHAR2(100),
  sorting_id INT,
  price_list_id INT,
  multiple_pieces INT,
  volumetric_method INT,
  volumetric_ratio NUMBER(12,2),
  support_site VARCHAR2(500),
  published INT,
  position INT,
  express_model_group VARCHAR2(100),
  status INT,
  memo VARCHAR2(1000),
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_charge (
  id INT AUTO_INCREMENT PRIMARY KEY,
  type VARCHAR2(100)
);

CREATE TABLE t_sorting_rule (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200),
  description VARCHAR2(1000),
  rule VARCHAR2(2000),
  status INT,
  create_user VARCHAR2(100),
  create_date DATE,
  modify_user VARCHAR2(100),
  modify_date DATE
);

CREATE TABLE t_currency (
  name VARCHAR2(20) PRIMARY KEY,
  exchange_rate NUMBER(14,6)
);

CREATE TABLE t_user (
  id INT AUTO_INCREMENT PRIMARY KEY,
  account VARCHAR2(100),
  name VARCHAR2(100),
  create_date DATE
);

CREATE TABLE t_client (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR2(200),
  create_date DATE,
  manager_name VARCHAR2(100),
  email VARCHAR2(200),
  mobile_phone VARCHAR2(100),
  source VARCHAR2(100),
  type INT,
  settlement_mode INT,
  settler_name VARCHAR2(100),
  qq VARCHAR2(50),
  wechat VARCHAR2(50),
  msn VARCHAR2(100),
  skype VARCHAR2(100),
  telephone VARCHAR2(100),
  fax VARCHAR2(100),
  feature VARCHAR2(500),
  credit_status INT,
  credit_limit NUMBER(14,2),
  paydays INT,
  create_user VARCHAR2(100),
  modify_user VARCHAR2(100),
  modify_date DATE,
  status INT,
  memo VARCHAR2(1000),
  print_pick INT,
  auth_id INT
);

CREATE TABLE t_merged_cost (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mark VARCHAR2(100)
);

CREATE TABLE t_order_check (
  id INT AUTO_INCREMENT PRIMARY KEY,
  type VARCHAR2(100)
);

-- 种子数据
INSERT INTO t_config(`key`, value) VALUES ('cost.type', '运费,燃油费,挂号费'), ('JOB.TRACKING', '0 0/30 * * * ?'), ('JOB.BILL', '0 0 2 * * ?');

INSERT INTO t_provider_api(name, properties) VALUES ('YUNEXPRESS', 'customerCode,apiSecret'), ('YANWEN', 'userId,apiToken'), ('4PX', 'appKey,appSecret');

INSERT INTO t_tracking_network(name, website) VALUES ('YUNEXPRESS', 'https://www.yuntrack.com'), ('YANWEN', 'https://track.yw56.com.cn'), ('17TRACK', 'https://www.17track.net');

INSERT INTO t_service_provider(name, address, contact, phone, account, password, website, cooperation_status, discount, memo, status) VALUES
  ('云途物流', '深圳市龙岗区', '张三', '13800000001', 'yt001', 'yt-pass', 'https://www.yunexpress.com', 1, 0.95, NULL, 1),
  ('燕文物流', '北京市朝阳区', '李四', '13800000002', 'yw001', 'yw-pass', 'https://www.yw56.com.cn', 1, 1, NULL, 1),
  ('万邦速达', '宁波市鄞州区', '王五', '13800000003', NULL, NULL, NULL, 0, NULL, '暂停合作', 1);

INSERT INTO t_service_provider_transaction(service_provider_id, amount, memo, reference_no, system_account, other_account, transfer_date, create_user, create_date) VALUES
  (1, 10000, '预付运费', 'REF0001', '招商银行基本户', '云途收款户', DATE '2025-01-05', 'admin', TIMESTAMP '2025-01-05 10:00:00'),
  (1, -2500.50, '一月账单', 'REF0002', '招商银行基本户', '云途收款户', DATE '2025-02-01', 'admin', TIMESTAMP '2025-02-01 09:30:00'),
  (2, 5000, '预付运费', 'REF0003', '工商银行一般户', '燕文收款户', DATE '2025-01-10', 'admin', TIMESTAMP '2025-01-10 14:00:00');

INSERT INTO t_price(name, type, customs_fee, fuel_fee, pick_fee, ship_fee, pack_fee, check_fee, other_fee, remote_fee, tariff_fee, non_standard_fee, discount, status, memo, create_user, create_date, modify_user, modify_date) VALUES
  ('标准价格表', 1, 20, 0.15, 5, 10, 2, 3, 0, 'weight*2', NULL, NULL, 1, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('电商小包价格表', 1, 10, 0.12, 0, 8, 1, 0, 0, NULL, NULL, NULL, 0.9, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('云途成本价', 2, 15, 0.1, 0, 0, 0, 0, 0, NULL, NULL, NULL, 1, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('燕文成本价', 2, 12, 0.1, 0, 0, 0, 0, 0, NULL, NULL, NULL, 1, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_service_type(name, memo, api_code, api_config, service_provider_id, cost_price_path, price_check, price_id, status, create_user, create_date, modify_user, modify_date) VALUES
  ('云途全球专线挂号', NULL, 'YUNEXPRESS', '{"customerCode":"C001","apiSecret":"s1"}', 1, NULL, 1, 3, 1, 'admin', SYSDATE, 'admin', SYSDATE),
  ('云途全球专线平邮', NULL, 'YUNEXPRESS', NULL, 1, NULL, 0, 3, 1, 'admin', SYSDATE, 'admin', SYSDATE),
  ('燕文航空挂号小包', NULL, 'YANWEN', NULL, 2, NULL, 0, 4, 1, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_cost_config(service_type_id, name, type, price_id, cost_formula) VALUES
  (1, '运费', 1, 3, NULL),
  (1, '燃油费', 2, NULL, 'weight*0.5'),
  (3, '运费', 1, 4, NULL);

INSERT INTO t_des(name, code, alias, postcode_expression, phone_expression, status) VALUES
  ('美国', 'US', 'United States', '^[0-9]{5}(-[0-9]{4})?$', NULL, 1),
  ('英国', 'GB', 'United Kingdom', NULL, NULL, 1),
  ('德国', 'DE', 'Germany', '^[0-9]{5}$', NULL, 1),
  ('法国', 'FR', 'France', '^[0-9]{5}$', NULL, 1);

INSERT INTO t_area(price_id, name, area_id, status, charged_mark, estimated_time, weight_limit, length_limit, volume_limit, description, volumetric_method, discount) VALUES
  (1, '美国', 1, 1, '否', '7-12', 30, 150, 0.5, NULL, 6000, NULL),
  (1, '英国', 2, 1, '否', '5-8', 30, 150, 0.5, NULL, 6000, 0.95),
  (1, '德国', 2, 1, '是', '6-10', 30, 150, 0.5, NULL, 5000, NULL),
  (2, '美国', 1, 1, '否', '10-15', 2, 60, NULL, NULL, 8000, NULL);

INSERT INTO t_tracking_config(code, name, alias, tracking_status, create_date) VALUES
  ('PICKED_UP', '已揽收', '揽收', 1, TIMESTAMP '2025-01-01 00:00:01'),
  ('IN_TRANSIT', '运输途中', '在途', 2, TIMESTAMP '2025-01-01 00:00:02'),
  ('DELIVERED', '已签收', '签收', 3, TIMESTAMP '2025-01-01 00:00:03'),
  ('EXCEPTION', '派送异常', '异常', 4, TIMESTAMP '2025-01-01 00:00:04');

INSERT INTO t_tracking_map(tracking_network, tracking_code, match_expression, variable_expression, local_info, standard_info, tracking_status, status, memo, create_user, create_date, modify_user, modify_date) VALUES
  ('YUNEXPRESS', 'DELIVERED', '.*Delivered.*', NULL, 'Delivered', '已签收', 3, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('YANWEN', 'IN_TRANSIT', '.*Departed.*', NULL, 'Departed from facility', '运输途中', 2, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_role(name, description, permission, status, create_user, create_date, modify_user, modify_date) VALUES
  ('管理员', '全部权限', 'W_ServiceProvider,W_ServiceType,W_Price,W_TrackingMap', 1, 'admin', SYSDATE, 'admin', SYSDATE),
  ('操作员', '只读', NULL, 1, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_organization(name, alias, type, address, contact, phone, status, memo, create_user, create_date, modify_user, modify_date) VALUES
  ('总公司', 'HQ', 1, '深圳市南山区', '赵六', '0755-00000001', 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('深圳站点', 'SZ', 3, '深圳市宝安区', '钱七', '0755-00000002', 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('义乌站点', 'YW', 3, '义乌市', '孙八', '0579-00000003', 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_express_model(code, name, service_type_id, tracking_network, sorting_id, price_list_id, multiple_pieces, volumetric_method, volumetric_ratio, support_site, published, position, express_model_group, status, memo, create_user, create_date, modify_user, modify_date) VALUES
  ('YTGH', '云途挂号', 1, 'YUNEXPRESS', 1, 1, 0, 1, 6000, NULL, 1, 1, '专线', 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('YWGH', '燕文挂号', 3, 'YANWEN', 1, 2, 0, 1, 8000, NULL, 1, 2, '小包', 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE),
  ('YTPY', '云途平邮', 2, 'YUNEXPRESS', 2, 2, 0, 2, 6000, NULL, 0, 3, NULL, 1, NULL, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_charge(type) VALUES ('偏远附加费'), ('超重费'), ('退件费');

INSERT INTO t_sorting_rule(name, description, rule, status, create_user, create_date, modify_user, modify_date) VALUES
  ('按目的地', '按目的地国家分拣', 'DES', 1, 'admin', SYSDATE, 'admin', SYSDATE),
  ('按服务类型', '按服务类型分拣', 'SERVICE_TYPE', 1, 'admin', SYSDATE, 'admin', SYSDATE);

INSERT INTO t_currency(name, exchange_rate) VALUES ('CNY', 1), ('USD', 7.1), ('EUR', 7.8);

INSERT INTO t_user(account, name, create_date) VALUES ('admin', '管理员', SYSDATE), ('op01', '操作员一', SYSDATE);

INSERT INTO t_client(name, create_date, manager_name, email, mobile_phone, source, type, settlement_mode, status, memo, create_user, modify_user, modify_date) VALUES
  ('深圳小象电商', SYSDATE, '周九', 'xx@example.com', '13900000001', '官网', 1, 1, 2, NULL, 'admin', 'admin', SYSDATE),
  ('义乌百货贸易', SYSDATE, '吴十', 'bh@example.com', '13900000002', '推荐', 1, 2, 2, NULL, 'admin', 'admin', SYSDATE),
  ('待审核客户', SYSDATE, NULL, NULL, NULL, '官网', 1, 1, 1, NULL, 'admin', 'admin', SYSDATE);

INSERT INTO t_merged_cost(mark) VALUES ('运费'), ('燃油费'), (NULL);

INSERT INTO t_order_check(type) VALUES ('地址错误'), ('超重'), ('地址错误');
